/*
 * Component holding a single StartNumber value; nothing here reads it.
 */
using UnityEngine;

public class IWFireGenHelper : MonoBehaviour
{
	public int StartNumber;
}
