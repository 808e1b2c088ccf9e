/*
 * Shows a dialog that slides in from one rect height above, with a message and two button labels.
 * The yes or no button handler runs its stored action at most once and then calls Hide. Hide
 * slides the panel out and, when the tween completes, runs finalAction and destroys the dialog.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class YesNoFullScreenDialog : MonoBehaviour
{
    public RectTransform rectTransfrom;
    public Text msg;
    public Text yes;
    public Text no;

    private Action yesAction;
    private Action noAction;
    private Action finalAction;

    public void Show(string msg, string yes, string no, Action yesAction, Action noAction = null, Action finalAction = null)
    {
        rectTransfrom.anchoredPosition =
            new Vector2(rectTransfrom.anchoredPosition.x, rectTransfrom.rect.height);
        this.msg.text = msg;
        this.yes.text = yes;
        this.no.text = no;
        // Kept in fields because the button handlers run later; noAction and finalAction may stay
        // null, and then only the hide happens.
        this.yesAction = yesAction;
        this.noAction = noAction;
        this.finalAction = finalAction;

        // Tweens from the height set above down to 0 over 0.35s, matching the slide-out in Hide.
        rectTransfrom.DOAnchorPosY(0, 0.35f);
    }

    void Hide()
    {
        // Once one choice closes the dialog, neither choice runs during the slide-out.
        yesAction = noAction = null;
        // Destroyed only after the 0.35s slide-out finishes; the final action runs once, just before.
        rectTransfrom.DOAnchorPosY(rectTransfrom.rect.height, 0.35f).OnComplete(() =>
        {
            if (finalAction != null)
            {
                finalAction();
                finalAction = null;
            }
            Destroy(gameObject);
        });
    }

    public void OnYesButtonClick()
    {
        if (yesAction != null)
        {
            yesAction();
            // Cleared before Hide so a second click cannot run it again.
            yesAction = null;
        }
        Hide();
    }

    public void OnNoButtonClick()
    {
        if (noAction != null)
        {
            noAction();
            noAction = null;
        }
        Hide();
    }
}
