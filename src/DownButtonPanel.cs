/*
 * Declares a component with no fields or methods.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DownButtonPanel : MonoBehaviour
{
}
