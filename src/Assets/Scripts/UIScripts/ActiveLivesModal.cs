using UnityEngine;

// The get-lives modal's panel shown while unlimited lives are on.
public class ActiveLivesModal : MonoBehaviour {
}
