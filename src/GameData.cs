/*
 * Serializable record of high score, best combo, good-item total and the ads-removed flag.
 */
using UnityEngine;

[System.Serializable]
class GameData
{
    public int highScore;
    public int highCombo;
    public int totalGoodItems;
    public bool bAdsRemoved;
}
