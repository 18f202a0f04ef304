/*
 * Tells the car game manager when vehicles enter or leave the station. _counter counts vehicle
 * colliders inside, so the first arrival reports true and the last departure reports false.
 */
using UnityEngine;

public class IWFuelStation : IWAsset
{
	private int _counter;

	void OnTriggerEnter(Collider other)
	{
		VehicleInputManager vim=other.attachedRigidbody.GetComponent<VehicleInputManager>();
		if(vim!=null)
		{
			if(_counter==0)
				(GameManager.Instance() as CarGameManager).OnFuelStation(true);
			_counter++;
		}
	}

	void OnTriggerExit(Collider other)
	{
		VehicleInputManager vim=other.attachedRigidbody.GetComponent<VehicleInputManager>();
		if(vim!=null)
		{
			_counter--;
			if(_counter==0)
				(GameManager.Instance() as CarGameManager).OnFuelStation(false);
		}
	}

	private void OnDisable()
	{
		// Zeroes the count without sending a leave notification.
		_counter=0;
	}
}
