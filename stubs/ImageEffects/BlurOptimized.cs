// Stand-in for Unity Standard Assets' BlurOptimized image effect (a renderer effect): it keeps its settings and draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
		public float blurSize = 3f;
	}
}
