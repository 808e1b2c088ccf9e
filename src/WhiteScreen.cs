/*
 * Shows a message panel that slides down into place from one rect height above, holds, slides back
 * up and then destroys its own GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class WhiteScreen : MonoBehaviour
{
    public RectTransform rectTransfrom;
    public Text text;

    public void Show(string msg, float waitTime, Action onCompletlyHide, Action finalAction = null)
    {
        rectTransfrom.anchoredPosition =
            new Vector2(rectTransfrom.anchoredPosition.x, rectTransfrom.rect.height);

        text.text = msg;

        rectTransfrom.DOAnchorPosY(0, 0.35f);
        StartCoroutine(WaitAndHide(waitTime, onCompletlyHide, finalAction));
    }

    /// <summary>
    /// After the 0.35s slide-in, onCompletlyHide runs; waitTime later the panel slides out, and
    /// 0.35s after that finalAction runs just before destruction.
    /// </summary>
    IEnumerator WaitAndHide(float waitTime, Action onCompletlyHide, Action finalAction)
    {
        yield return new WaitForSeconds(0.35f);
        onCompletlyHide?.Invoke();
        yield return new WaitForSeconds(waitTime);
        rectTransfrom.DOAnchorPosY(rectTransfrom.rect.height, 0.35f);
        yield return new WaitForSeconds(0.35f);
        finalAction?.Invoke();
        Destroy(gameObject);
    }
}
