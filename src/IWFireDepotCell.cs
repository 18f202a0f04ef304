using UnityEngine;

/// <summary>
/// Depot road cell that shows arrows for the route a vehicle takes in and out. An entry or exit
/// direction matching the turn-right or straight field lights that arrow, and any other direction
/// lights the turn-left arrow. The show methods never clear arrows, so ResetDirectionArrows, which
/// runs on enable and when the base arrow is hidden, hides all six.
/// </summary>
public class IWFireDepotCell : IWCell
{
	public Transform Spawn;
	public IWDirection TurnRightEntry;
	public IWDirection TurnRightExit;
	public IWDirection StraightEntry;
	public IWDirection StraightExit;

	public GameObject EnterTurnRight;
	public GameObject EnterTurnLeft;
	public GameObject EnterStraight;
	public GameObject ExitTurnRight;
	public GameObject ExitTurnLeft;
	public GameObject ExitStraight;

	public void ResetDirectionArrows()
	{
		if(EnterTurnLeft)
			EnterTurnLeft.SetActive(false);
		if(EnterTurnRight)
			EnterTurnRight.SetActive(false);
		if(ExitTurnLeft)
			ExitTurnLeft.SetActive(false);
		if(ExitTurnRight)
			ExitTurnRight.SetActive(false);
		if(ExitStraight)
			ExitStraight.SetActive(false);
		if(EnterStraight)
			EnterStraight.SetActive(false);
	}

	public void ShowDepotEntryDirection(IWDirection entry)
	{
		if(TurnRightEntry==entry)
		{
			if(EnterTurnRight)
				EnterTurnRight.SetActive(true);
		}
		else
			if(StraightEntry==entry)
		{
			if(EnterStraight)
				EnterStraight.SetActive(true);
		}
		else
		{
			if(EnterTurnLeft)
				EnterTurnLeft.SetActive(true);
		}

	}

	public void ShowDepotExitDirection(IWDirection exit)
	{
		if(TurnRightExit==exit)
		{
			if(ExitTurnRight)
				ExitTurnRight.SetActive(true);
		}
		else
			if(StraightExit==exit)
		{
			if(ExitStraight)
				ExitStraight.SetActive(true);
		}
		else
		{
			if(ExitTurnLeft)
				ExitTurnLeft.SetActive(true);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		ResetDirectionArrows();
	}

	public override void HideDirectionArrow()
	{
		base.HideDirectionArrow();
		ResetDirectionArrows();
	}
}
