using UnityEngine;

/// <summary>
/// The beam of a power transfer; PowerTransferCB plays and stops its particle system.
/// </summary>
public class TransferAbilityRay : MonoBehaviour
{
	public ParticleSystem ps;
}
