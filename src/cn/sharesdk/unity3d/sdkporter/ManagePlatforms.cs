/*
 * MonoBehaviour with an empty Start; attaching it adds no behaviour.
 */
using UnityEngine;
namespace cn.sharesdk.unity3d.sdkporter {
	public class ManagePlatforms : MonoBehaviour {

	void Start () {
		
	}
	}
}
