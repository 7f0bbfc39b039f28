/*
 * A Button that reports its held state to PFInput under its GameObject name. It counts as pressed
 * on pointer down or enter and as released on up or exit. Start clears the state. Enter and exit
 * also force the pressed or normal look, so a pointer that slides onto the button both highlights
 * it and presses it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class IngameButton : Button
{

    protected override void Start()
    {
        PFInput.setButtonState(this.name, false);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        PFInput.setButtonState(this.name, true);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        PFInput.setButtonState(this.name, false);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        this.DoStateTransition(SelectionState.Pressed, true);
        PFInput.setButtonState(this.name, true);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        this.DoStateTransition(SelectionState.Normal, true);
        PFInput.setButtonState(this.name, false);
    }
}
