/*
 * Offers the rating dialog only on the main scene, only to a user who has not rated, only when
 * arriving from the algorithms list, and only after more than one game open.
 */
using UnityEngine;

public class GameStrategy
{
    public static bool ShowRatingDialog()
    {
        return SceneAdapter.CurrentSceneIsMain()
            && !GameDataModel.HasRated()
            && SceneAdapter.LastSceneIsAlgorithmsList()
            && GameDataModel.GetGameOpenTime() > 1;
    }
}
