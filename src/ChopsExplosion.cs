/*
 * Removes the whole game object this component is attached to.
 */
using UnityEngine;

public class ChopsExplosion : MonoBehaviour
{
	private void chopsExplosionCompleted()
	{
		Destroy (this.gameObject);
	}
}
