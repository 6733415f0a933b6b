/*
 * Reel layout: six 84-unit rows make the 504 column; ITEM_POS steps by 84 from -122 down to -458,
 * then -38.
 */
using UnityEngine;

public class SlotData
{
    public static float HEIGHT_ONE = 84;
    public static float HEIGHT_COLUME = 504;
    public static float MAX_HEIGHT = -38;
    public static float MIN_HEIGHT = -458;
    public static float TURN_HEIGHT = 46;
    public static float MAX_SPEED = -1500;
    public static float MIN_SPEED = 100;
    public static float[] ITEM_POS = new float[]{-122, -206, -290, -374, -458, -38};
}
