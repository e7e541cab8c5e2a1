/*
 * Component whose Start and Update methods are empty; it does nothing.
 */
using UnityEngine;

public class SpecialDealPanel : MonoBehaviour
{
    private void Start()
    {
       
    }

    private void Update()
    {
          
    }
}
