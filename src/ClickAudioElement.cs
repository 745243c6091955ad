/*
 * Plays an SGAudioType sound through AudioService.Ins when the pointer goes down on this object,
 * when it is clicked, or both, as the serialized flags choose (click only by default), and stays
 * silent while a Button on the same GameObject is not interactable.
 */
using Assets.Src.SG.System;
using FF.Library;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

class ClickAudioElement : MonoBehaviour, IPointerDownHandler, IPointerClickHandler
{
    [SerializeField]
    private SGAudioType AudioType = SGAudioType.EFFECT_UI_CLICK_202;

    [SerializeField]
    private bool onDown;
    [SerializeField]
    private bool onClick = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick)
        {
            // Objects without a Button always play.
            var btn = this.GetComponent<Button>();
            if (btn.IsNotNull() && !btn.IsInteractable())
            {
                return;
            }
            AudioService.Ins.PlayAudio(AudioType);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown)
        {
            var btn = this.GetComponent<Button>();
            if (btn.IsNotNull() && !btn.IsInteractable())
            {
                return;
            }
            AudioService.Ins.PlayAudio(AudioType);
        }
    }
}
