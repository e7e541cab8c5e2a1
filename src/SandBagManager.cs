/*
 * Applies a level change to every sandbag at once, and an inspector button lays the bags out in a
 * row.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class SandBagManager : MonoBehaviour
{
    public SandBag[] mySandBags;
    public AreaGYM gymArea;
    public Vector3 firstSandBagPosition = new Vector3(-5f, -0.411f);

    public float XGap = 1.8f;

    public void SetSandBag(int index)
    {
        for (int i = 0; i < mySandBags.Length; ++i)
        {
            mySandBags[i].SetSandBag(index);
        }
    }
    public void SetSandBagDir(int index)
    {
        for (int i = 0; i < mySandBags.Length; ++i)
        {
            mySandBags[i].SetSandBagDir(index);
        }
    }
    [Button]
    void SandBagPositionSetting()
    {
        for (int i = 0; i < mySandBags.Length; ++i)
        {
            // Bag i sits i times XGap to the right of the first, e.g. bag 2 at x = -5 + 3.6 =
            // -1.4.
            mySandBags[i].transform.position = firstSandBagPosition + (Vector3.right * i) * XGap;
        }
    }
}
