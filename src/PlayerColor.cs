/*
 * Recolours the player's main and first child meshes each frame from two line tests. One test
 * checks whether the line from the camera first hits a layer-8 object, which picks opaque or
 * half-transparent colours. The other checks which layer the floor beneath belongs to, which
 * decides which mesh is white and which is red.
 */
using UnityEngine;

public class PlayerColor : MonoBehaviour
{
    /// <summary>
    /// Filled in Start from children named main, first, second, third and forth, but only slots 0
    /// and 1 are ever recoloured.
    /// </summary>
    MeshRenderer[] renderer = new MeshRenderer[5];
    Color white = new Color(212f / 255, 191f / 255, 164f / 255);
    Color whiteTransparent = new Color(212f / 255, 191f / 255, 164f / 255,0.5f);
    Color red = new Color(229f / 255, 135f / 255, 128f / 255);
    Color redTransparent = new Color(229f / 255, 135f / 255, 128f / 255,0.5f);
    private Animation anim;
    private int layerNum;
    public Transform cameraTF;
    private RaycastHit hitRood;
    private RaycastHit hitPlayer;

    // Start is called before the first frame update
    void Start()
    {            
        renderer[0] = transform.Find("main").GetComponent<MeshRenderer>();
        renderer[1] = transform.Find("first").GetComponent<MeshRenderer>();
        renderer[2] = transform.Find("second").GetComponent<MeshRenderer>();                      
        renderer[3] = transform.Find("third").GetComponent<MeshRenderer>();
        renderer[4] = transform.Find("forth").GetComponent<MeshRenderer>();
        anim = GetComponent<Animation>();
        layerNum = 0;

    }

    // Update is called once per frame
    void Update()
    {
        // Play is issued every frame, and a clip that is already playing keeps running instead of
        // rewinding.
        anim.Play("PlayerAnimation1");
        ColourChange();
    }
    void ColourChange()
    {
        if (Physics.Linecast(cameraTF.position,transform.position, out hitPlayer, -1) && hitPlayer.transform.gameObject.layer == 8)//方向和玩家重合
        { 
            // Probes the segment from 4 to 10 units below the player. If nothing is hit, layerNum
            // keeps its previous value, so the colours stay as last set, and they stay untouched
            // while it is still 0.
            if (Physics.Linecast(transform.position - 4 * Vector3.up, transform.position - 10 * Vector3.up,out hitRood,-1))
            {
                layerNum = hitRood.transform.gameObject.layer;
            }
                                   
            if (layerNum== 9)//白地板
            {
                
                // Writing through material gives each renderer its own material instance instead
                // of changing a shared asset.
                renderer[0].material.color = white;
                renderer[1].material.color = red;
                
            }
            if (layerNum == 10)//红地板
            {
                
                renderer[0].material.color = red;
                renderer[1].material.color = white;
                
            }
        }
        else
        { 
            if(Physics.Linecast(transform.position - 4 * Vector3.up, transform.position - 10 * Vector3.up, out hitRood, -1))
            {
                layerNum = hitRood.transform.gameObject.layer;
            }
            if (layerNum == 9)
            {
                // Same floor-to-colour mapping as the opaque branch, but with alpha 0.5.
                renderer[0].material.color = whiteTransparent;
                renderer[1].material.color = redTransparent;
            }
            if (layerNum == 10)
            {
                renderer[0].material.color = redTransparent;
                renderer[1].material.color = whiteTransparent;
            }
        }

    }
}
