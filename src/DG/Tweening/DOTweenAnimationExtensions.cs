/*
 * Gives any Component an extension check for being type T or a subclass.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        #region Methods

        public static bool IsSameOrSubclassOf<T>(this Component t) { return t is T; }

        #endregion
    }
}
