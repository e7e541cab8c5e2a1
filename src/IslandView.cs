/*
 * Island button on the stage select map: an active island takes clicks and uses the default
 * material, a disabled one loses its collider and uses the gray scale material, and a click opens
 * its continent.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IslandView : MonoBehaviour
{
    public BoxCollider2D myCol;
    public SpriteRenderer myRen;
    public StageContinent myStageContinet;
    public void DoIslandActive()
    {
        myCol.enabled = true;
        myRen.material = StageSelectPanel.getInstance.DefaultMaterial;
    }
    public void DoIslandDisable()
    {
        myCol.enabled = false;
        myRen.material = StageSelectPanel.getInstance.GrayScaleMaterial;
    }
    public void BtnClicked()
    {
        myStageContinet.OpenContinent();
    }
}
