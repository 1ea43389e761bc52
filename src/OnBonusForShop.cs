/*
 * Inspector data for the shop: prices, values to add, and a display height.
 */
using UnityEngine;

public class OnBonusForShop : MonoBehaviour {

    public int[] prices;
    public int[] valuesToAdd;
    public float YposInShop;

}
