/*
 * Turns on magicEffectGameObject when the gift whose number matches giftNumber finishes opening.
 */
using UnityEngine;

public class GiftMagicEffect : MonoBehaviour {
	
	public int giftNumber;
	public GameObject magicEffectGameObject;
	
	void OnEnable ()
	{
		// Numbers 1 to 3 pick one of GiftOpener's static events, and any other number subscribes
		// to none; OnDisable mirrors this so a disabled object is removed from the static event.
		if (giftNumber == 1)
		{
			GiftOpener.OnFlyingFairyGiftOpened += EnableMagicEffect;
		}
		else if (giftNumber == 2)
		{
			GiftOpener.OnRemoteControlledCarGiftOpened += EnableMagicEffect;
		}
		else if (giftNumber == 3)
		{
			GiftOpener.OnRaceTrackGiftOpened += EnableMagicEffect;
		}
	}

	void OnDisable ()
	{
		if (giftNumber == 1)
		{
			GiftOpener.OnFlyingFairyGiftOpened -= EnableMagicEffect;
		}
		else if (giftNumber == 2)
		{
			GiftOpener.OnRemoteControlledCarGiftOpened -= EnableMagicEffect;
		}
		else if (giftNumber == 3)
		{
			GiftOpener.OnRaceTrackGiftOpened -= EnableMagicEffect;
		}
	}

	void EnableMagicEffect ()
	{
		magicEffectGameObject.SetActive(true);
	}
}
