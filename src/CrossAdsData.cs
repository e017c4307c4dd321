/*
 * Delegate type that receives a CrossAdsManager.GameData value and returns nothing.
 */
using UnityEngine;

public delegate void CrossAdsData(CrossAdsManager.GameData data);
