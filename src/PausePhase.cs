/*
 * Tutorial phase that runs the base TutorialPhase setup and teardown. Its switch on eventID takes
 * no extra action for any event ID.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PausePhase : TutorialPhase 
{
	private CampaignController m_CampaignController;
	private CampaignUIController m_CampaignUIController;
	private int eventID;
	private UnityEvent targetEvent;

	public override void InitPhase()
	{
		base.InitPhase();
		switch(eventID)
		{
		case 1:
			break;

		case 2:
			break;

		case 3:
			break;
		}
	}

	private void OnTrigger()
	{
	}

	public override void DeInitPhase()
	{
		base.DeInitPhase();
	}
}
