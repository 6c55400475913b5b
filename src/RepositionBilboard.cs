/*
 * Once started as a coroutine, waits 0.3 seconds and then moves this object to (-30, -30, -30).
 */
using System.Collections;
using UnityEngine;
public class RepositionBilboard : MonoBehaviour
{
	public IEnumerator Reposition()
	{
		yield return new WaitForSeconds(0.3f);
		transform.position = new Vector3(-30f, -30f, -30f);
	}
}
