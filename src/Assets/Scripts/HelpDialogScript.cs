/*
 * Its Start and Update hooks have empty bodies, so the component does nothing at runtime.
 */
using UnityEngine;
public class HelpDialogScript : MonoBehaviour
{

	void Start()
	{
	}

	void Update()
	{
	}

}
