/*
 * Drives four optional arrow objects on a fuel station cell, picking left or right arrows by
 * comparing a direction with RightTurnEntry. The show methods only switch arrows on, so
 * ResetDirectionArrows (also run on enable and on hide) must clear earlier ones first.
 */
using UnityEngine;

public class IWFuelStationCell : IWCell
{
	public IWDirection RightTurnEntry;
	public GameObject EnterRightArrow;
	public GameObject EnterLeftArrow;
	public GameObject ExitRightArrow;
	public GameObject ExitLeftArrow;

	public override void ShowDirectionArrow(IWDirection cellentry, IWDirection cellexit)
	{
		base.ShowDirectionArrow(cellentry, cellexit);
	}

	public void ResetDirectionArrows()
	{
		// Each arrow may be unassigned; the Unity object check skips missing ones.
		if(EnterRightArrow)
			EnterRightArrow.SetActive(false);
		if(EnterLeftArrow)
			EnterLeftArrow.SetActive(false);
		if(ExitRightArrow)
			ExitRightArrow.SetActive(false);
		if(ExitLeftArrow)
			ExitLeftArrow.SetActive(false);
	}

	public void ShowFuelEntryDirection(IWDirection entry)
	{
		if(RightTurnEntry==entry)
		{
			if(EnterRightArrow)
				EnterRightArrow.SetActive(true);
		}
		else
		{
			if(EnterLeftArrow)
				EnterLeftArrow.SetActive(true);
		}
	}

	public void ShowFuelExitDirection(IWDirection exit)
	{
		// Exits use the opposite arrow: leaving through RightTurnEntry lights the left exit arrow.
		if(RightTurnEntry==exit)
		{
			if(ExitLeftArrow)
				ExitLeftArrow.SetActive(true);
		}
		else
		{
			if(ExitRightArrow)
				ExitRightArrow.SetActive(true);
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
