/*
 * Drives one puzzle level in Unity: a camera orbits a level model, a player piece walks tiles with
 * a NavMeshAgent, and parts of the scene turn or slide beneath it. Each frame Update finds the
 * tile under the player with a downward linecast and sets the walkable NavMesh areas from
 * rotateState. On a mouse release it raycasts to find the clicked object and to check whether the
 * turning handle was hit. A double click switches between a free orbit view and one of four fixed
 * side views chosen from the camera's yaw; each side view enables its own road colliders,
 * OffMeshLinks and colour-restricted walking. hitColour, hitPosition, road, rotateState and
 * moveDown1Num are written in one method and read in others, so the order of calls inside Update
 * matters.
 */
using UnityEngine;
using UnityEngine.AI;
using System.IO;
public class ZScene9 : MonoBehaviour
{
    /// <summary>
    /// Frame countdown: Update lowers it by one per frame until it reaches 0. OffMeshLinkTp acts
    /// only at 0 and then sets it to 10, so link completions are at least ten frames apart, and the
    /// first one waits about 50 frames after start.
    /// </summary>
    private int time = 50;
    public Transform player;
    public Transform playerCamera;
    public Transform AllTrigerFather;
    public Transform AllOffMeshLinkFather;
    public Transform rotateBase;
    public Transform rotatehandle;
    private NavMeshAgent agent;
    /// <summary>
    /// Current view mode: "freedom" for the orbit camera, or "front", "back", "left" or "right" for
    /// a fixed side view. Update's switch dispatches on it and the double-click branch changes it.
    /// </summary>
    private string sceneNum;
    MouseClick click;
    /// <summary>
    /// Camera pose saved on entering a side view and restored when a double click returns to
    /// "freedom".
    /// </summary>
    private Vector3 position;
    private Vector3 angle;
    /// <summary>
    /// Set to 1 by a release on the handle. RotateBaseMove then performs or refuses one quarter
    /// turn and clears it. While it is 1, Move keeps the agent aimed at the tile under the player.
    /// </summary>
    private int rotateAllow;
    /// <summary>
    /// Also set by the handle click. It lets a refused turn play the handle animation once before
    /// both flags are cleared.
    /// </summary>
    private int animPlayAllow;
    //车子轨道信息
    public Transform[] frontBlueOffMeshlinkR2;
    public Transform[] frontRedOffMeshlinkR2;
    public Transform[] frontBlueOffMeshlinkR3;
    public Transform[] allFrontRedRood;
    public Transform[] allFrontBlueRood;
    public Transform[] frontRedRayR2;
    public Transform[] frontRedRoadR2;
    public Transform[] frontBlueRayR2;
    public Transform[] frontBlueRoadR2;
    public Transform[] frontBlueRayR3;
    public Transform[] frontBlueRoadR3;
    public Transform[] frontCloseObject;
    public Transform[] frontRepeatPoint;

    public Transform[] allBackBlueRoad;
    public Transform[] backCloseObject;
    public Transform[] backRepeatPoint;

    public Transform[] rightBlueOffMeshlinkM1;
    public Transform[] rightBlueRayM1;
    public Transform[] rightBlueRoadM1;
    public Transform[] rightBlueRay1;
    public Transform[] rightBlueRoad1;
    public Transform[] allRightBlueRood;
    public Transform[] rightCloseObject;
    public Transform[] rightRepeatPoint;

    public Transform[] leftBlueOffMeshlink1;
    public Transform[] leftBlueOffMeshlinkM1;
    public Transform[] allLeftBlueRood;
    public Transform[] leftBlueRay1;
    public Transform[] leftBlueRoad1;
    public Transform[] leftBlueRayM1;
    public Transform[] leftBlueRoadM1;
    public Transform[] leftCloseObject;
    public Transform[] leftRepeatPoint;

    /// <summary>
    /// Tiles that block the base turn in the matching rotateState. While the player stands on one
    /// of them, or on a rotateTrigger tile, RotateBaseMove plays the handle animation instead of
    /// turning.
    /// </summary>
    public Transform[] disRotate1;
    public Transform[] disRotate2;
    public Transform[] disRotate3;
    public Transform[] disRotate4;
    public Transform[] rotateTrigger;

    /// <summary>
    /// Side-view transition speeds for MoveTowards: the position moves up to 200 units per second
    /// and the Euler-angle vector up to 75 degrees of length per second.
    /// </summary>
    private float screenSpeed = 200f;
    private float screenSpeed1 = 75f;
    /// <summary>
    /// Fixed poses for the side views. The camera sits 70 units out on one horizontal axis and 30
    /// up, with its yaw turned toward the centre.
    /// </summary>
    private Vector3 frontAngle = new Vector3(0, 180, 0);
    private Vector3 frontPosition = new Vector3(0, 30, 70);

    private Vector3 backAngle = new Vector3(0, 0, 0);
    /// <summary>
    /// Same heading as backAngle, written as 360. It is the target when yaw starts in 315..360, so
    /// the turn takes the short way up instead of sweeping down through 180.
    /// </summary>
    private Vector3 backAngle2 = new Vector3(0, 360, 0);
    private Vector3 backPosition = new Vector3(0, 30, -70);

    private Vector3 leftAngle = new Vector3(0, 270, 0);
    private Vector3 leftPosition = new Vector3(70, 30, 0);

    private Vector3 rightAngle = new Vector3(0, 90, 0);
    private Vector3 rightPosition = new Vector3(-70, 30, 0);

    private Vector3 topAngle = new Vector3(90, 0, 0);
    private Vector3 topPosition = new Vector3(0, 50, 0);
    private int navLayer;
    private Animation handleAnim;
    private Animation rotatePointAnim;
    private RaycastHit firstHitPosition;
    /// <summary>
    /// Frames the left button has been held. A release counts as a tap for walking only when this
    /// is 35 or less.
    /// </summary>
    private int MouseDownTime;
    /// <summary>
    /// The four base orientations, visited in order as rotateState goes 1, 2, 3, 4, 1, each a
    /// further 90 degrees about x. toolRotation gives the same orientation as firstRotation,
    /// written with 360.
    /// </summary>
    private Quaternion firstRotation = Quaternion.Euler(0, 90, 0);
    private Quaternion secondRotation = Quaternion.Euler(90, 90, 0);
    private Quaternion thirdRotation = Quaternion.Euler(180, 90, 0);
    private Quaternion forthRotation = Quaternion.Euler(270, 90, 0);
    private Quaternion toolRotation = Quaternion.Euler(360, 90, 0);
    private RaycastHit hitColour;
    private RaycastHit hitHandle;
    /// <summary>
    /// 0 until the side view's RepeatPoint check has run once; reset to 0 whenever a double click
    /// enters a side view.
    /// </summary>
    private int repeatPointCount = 0;
    /// <summary>
    /// Which of the four base orientations is active, 1 to 4. Update turns it into the agent's
    /// NavMesh area mask every frame.
    /// </summary>
    private int rotateState = 1;
    /// <summary>
    /// NavMesh area bits: 8, 16, 32, 64 and 128 are areas 3 to 7, and 249 is their sum plus bit 0.
    /// Worked example: state 1 gives 249 - 32 - 16 - 64 = 137, which is bit 0 plus front and
    /// together.
    /// </summary>
    private int frontLayer = 8;
    private int backLayer = 16;
    private int rightLayer = 32;
    private int leftLayer = 64;
    private int together = 128;
    private int allLayer = 249;
    public Transform light;
    public Transform target;
    public float rotateSpeed;
    private RaycastHit hitRood;
    private RaycastHit hitPosition;
    private Ray ray;
    private NavMeshPath path;
    private Vector3 road;
    private Animation anim;
    /// <summary>
    /// Layer of the last tile seen under the player. It is kept when nothing is below, so the
    /// colours stay as they were.
    /// </summary>
    private int layerNum;
    /// <summary>
    /// Start fills slots 0 to 2 with the piece's three line meshes, which ChangeColour and
    /// ChangeWhite recolour.
    /// </summary>
    private MeshRenderer[] renderer = new MeshRenderer[5];
    /// <summary>
    /// Beige, red and blue tints given as 0..255 channel values divided by 255, each in an opaque
    /// and a half-transparent form.
    /// </summary>
    private Color white = new Color(211.0f / 255, 191.0f / 255, 164.0f / 255, 1);
    private Color whiteTransparent = new Color(211.0f / 255, 191.0f / 255, 164.0f / 255, 0.5f);
    private Color red = new Color(229.0f / 255, 135.0f / 255, 128.0f / 255, 1);
    private Color redTransparent = new Color(229.0f / 255, 135.0f / 255, 128.0f / 255, 0.5f);
    private Color blue = new Color(26.0f / 255, 119.0f / 255, 149.0f / 255, 1);
    private Color blueTransparent = new Color(26.0f / 255, 119.0f / 255, 149.0f / 255, 0.5f);
    public Transform mainCamera;
    private RaycastHit hitPlayer;
    public Transform changeCube;
    public Transform moveBase;
    public Transform[] moveTrigger;
    /// <summary>
    /// Becomes 1 once moveBase reaches its end point, and nothing in this class sets it back. The
    /// left and right views open their M1 links from it.
    /// </summary>
    private int moveDown1Num;
    public Transform finalPoint;
    public GameObject panel;
    public GameObject sanjiao;
    private Animation sanjiaoAnim;
    void Start()
    {
        // Find looks for direct children of the player by name. If a name is missing, Find returns
        // null and the GetComponent call throws, so these names must match the model.
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();
        anim = player.GetComponent<Animation>();
        layerNum = 0;
        // Start value only; Update overwrites navLayer from rotateState on its first frame.
        navLayer = 1;
        sceneNum = "freedom";
        click = transform.GetComponent<MouseClick>();
        agent = player.GetComponent<NavMeshAgent>();
        path = new NavMeshPath();
        handleAnim = rotatehandle.GetComponent<Animation>();
        sanjiaoAnim = sanjiao.GetComponent<Animation>();

    }

    // Update is called once per frame
    void Update()
    {
        // FinalTarget reads hitColour from the previous frame, because the linecast that refreshes
        // it runs further down.
        FinalTarget();
        click.AllowMove();
        // Each base orientation opens its own set of areas. Worked examples: state 2 gives 249 -
        // 32 - 64 - 8 - 128 = 17 (bit 0 and back), state 3 gives 33 (bit 0 and right), and state 4
        // gives 193 (bit 0, left and together).
        if (rotateState == 1)
        {
            navLayer = allLayer - rightLayer - backLayer - leftLayer;
            agent.areaMask = navLayer;
        }
        if (rotateState == 2)
        {
            navLayer = allLayer - rightLayer - leftLayer - frontLayer - together;
            agent.areaMask = navLayer;
        }
        if (rotateState == 3)
        {
            navLayer = allLayer - backLayer - frontLayer - leftLayer - together;
            agent.areaMask = navLayer;
        }
        if (rotateState == 4)
        {
            navLayer = allLayer - rightLayer - frontLayer - backLayer;
            agent.areaMask = navLayer;
        }
        anim.Play("菱形");
        // Probes from 1 to 10 units below the piece on every layer; whatever it hits is treated as
        // the tile the player stands on and is read by most checks below. On no hit,
        // hitColour.transform is null.
        Physics.Linecast(player.transform.position - 1f * Vector3.up,
        player.transform.position - 10f * Vector3.up, out hitColour, -1);
        // The player camera and the light copy this object's pose every frame, with the light
        // pitched 15 degrees further down.
        playerCamera.position = transform.position;
        playerCamera.eulerAngles = transform.eulerAngles;
        light.transform.position = transform.position;
        light.eulerAngles = new Vector3(transform.eulerAngles.x + 15f, transform.eulerAngles.y, 0);
        RotateBaseMove();
        MoveDown();
        // The held counter is raised before the press test, so on the press frame it is raised and
        // then reset to 0.
        if (Input.GetMouseButton(0))
        {
            MouseDownTime++;
        }
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownTime = 0;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Only on release: one ray on all layers sets hitPosition for Move, and a second ray
            // limited to layer 1 checks for the handle. The ray itself is kept for Move's later
            // raycasts.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000f, -1);
            Physics.Raycast(ray, out hitHandle, 1000f, 1 << 1);
            if (hitHandle.transform != null)
            {
                if (hitHandle.transform == rotatehandle)
                {
                    rotateAllow = 1;
                    animPlayAllow = 1;
                }

            }

        }

        if (time != 0)
        {
            time -= 1;
        }
        // A double click resets click.stime to 0, and Move walks only when it equals 50, so the
        // clicks that make up the double click do not also send the piece.
        if (click.DoubleClick())
        {
            click.stime = 0;
            // Disabling and re-enabling the agent drops its current route. It is then sent to the
            // position of its own tile, so it stops there.
            if (hitColour.transform != null)
            {
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(hitColour.transform.position);

            }
            // Entering a side view: the player camera is limited to layer 8 and every trigger is
            // turned off before Status picks the side. The chosen view's case then turns on only
            // its own roads.
            if (sceneNum == "freedom")
            {
                repeatPointCount = 0;
                playerCamera.GetComponent<Camera>().cullingMask = 1 << 8;
                position = transform.position;
                angle = transform.eulerAngles;
                CloseAllTrigger(AllTrigerFather);
                CloseTrigger(rotateTrigger);
                CloseTrigger(moveTrigger);
                Status();
                // A pitch that picks no side keeps the free view: every layer, and the triggers on.
                if (sceneNum == "freedom")
                {
                    playerCamera.GetComponent<Camera>().cullingMask = ~0;
                    OpenAllTrigger(AllTrigerFather);
                    OpenTrigger(rotateTrigger);
                    OpenTrigger(moveTrigger);
                }
            }
            else
            {
                // Leaving a side view: all layers and triggers come back and the saved orbit pose
                // is restored.
                playerCamera.GetComponent<Camera>().cullingMask = ~0;
                sceneNum = "freedom";
                OpenAllTrigger(AllTrigerFather);
                OpenTrigger(rotateTrigger);
                OpenTrigger(moveTrigger);
                transform.position = position;
                transform.eulerAngles = angle;


            }
        }

        switch (sceneNum)
        {
            case "freedom":
                // In the free view, every OffMeshLink under the parent is switched off each frame,
                // so link-based routes exist only in side views.
                CloseAllOffMeshLink(AllOffMeshLinkFather);

                ChangeColour();
                camerarotate();
                // Move(-1) walks to any clicked object without checking the layer of the tile
                // under the player.
                Move(-1);
                break;
            case "front":
                OpenTrigger(allFrontRedRood);
                OpenTrigger(allFrontBlueRood);
                // Until the pose is reached, the camera glides toward it and nothing else in this
                // view runs.
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    // A pitch above 180 means the camera looks up past level. Setting it to 1
                    // stops MoveTowards from sweeping the x angle the long way: pitch 350 would
                    // otherwise fall through 349, 348 and so on, rather than going from 1 to 0.
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    // RepeatPoint runs once per entry into this view.
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }
                    // When the player is off every red and blue road, the piece is shown in plain
                    // white.
                    if (!ContainRoad(allFrontRedRood) && !ContainRoad(allFrontBlueRood))
                    {
                        ChangeWhite();
                    }
                    // On a red R2 road, link traversals are finished by hand. A click on a red R2
                    // tile walks only if the tile under the player is on layer 10, the layer
                    // ChangeColour shows as red.
                    if (ContainRoad(frontRedRoadR2))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRayR2))
                        {
                            Move(10);
                        }
                    }
                    if (ContainRoad(frontBlueRoadR2))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontBlueRayR2))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(frontBlueRoadR3))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontBlueRayR3))
                        {
                            Move(11);
                        }
                    }
                    // The R2 links open only in base state 2 and the R3 link only in state 3, so
                    // which links exist follows the base orientation.
                    if (rotateState == 2)
                    {
                        OpenOffMeshLink(frontRedOffMeshlinkR2);
                        OpenOffMeshLink(frontBlueOffMeshlinkR2);

                    }
                    else
                    {
                        CloseOffMeshLink(frontRedOffMeshlinkR2);
                        CloseOffMeshLink(frontBlueOffMeshlinkR2);
                    }
                    if (rotateState == 3)
                    {
                        OpenOffMeshLink(frontBlueOffMeshlinkR3);
                    }
                    else
                    {
                        CloseOffMeshLink(frontBlueOffMeshlinkR3);
                    }
                }
                break;


            case "back":
                OpenTrigger(allBackBlueRoad);
                if (transform.eulerAngles != backAngle || transform.position != backPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    if (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, backPosition, screenSpeed * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle2, screenSpeed1 * Time.deltaTime);
                    }
                    else
                    {
                        transform.position = Vector3.MoveTowards(transform.position, backPosition, screenSpeed * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle, screenSpeed1 * Time.deltaTime);
                    }
                }

                else
                {
                    // In the back view the only work after arrival is the repeat point and the
                    // white fallback. No Move call runs, so clicks do not walk here.
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(backRepeatPoint);
                        repeatPointCount = 1;
                    }
                    if (!ContainRoad(allBackBlueRoad))
                    {
                        ChangeWhite();
                    }
                } 
                break;

            case "left":
                OpenTrigger(allLeftBlueRood);
                if (transform.eulerAngles != leftAngle || transform.position != leftPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, leftPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, leftAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    if (!ContainRoad(allLeftBlueRood))
                    {
                        ChangeWhite();
                    }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(leftRepeatPoint);
                        repeatPointCount = 1;
                    }

                    // The left road 1 link opens while the player is on that road, and nothing in
                    // this case closes it again.
                    if (ContainRoad(leftBlueRoad1))
                    {
                        OpenOffMeshLink(leftBlueOffMeshlink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftBlueRay1))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(leftBlueRoadM1))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftBlueRayM1))
                        {
                            Move(11);
                        }
                    }
                    // The M1 links open only after moveBase has finished sliding and moveDown1Num
                    // is 1.
                    if (moveDown1Num == 1)
                    {
                        OpenOffMeshLink(leftBlueOffMeshlinkM1);
                    }
                    else
                    {
                        CloseOffMeshLink(leftBlueOffMeshlinkM1);
                    }
                }
                break;

            case "right":
                OpenTrigger(allRightBlueRood);
                if (transform.eulerAngles != rightAngle || transform.position != rightPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, rightPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, rightAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    if (!ContainRoad(allRightBlueRood))
                    {
                        ChangeWhite();
                    }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(rightRepeatPoint);
                        repeatPointCount = 1;
                    }

                    if (ContainRoad(rightBlueRoad1))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightBlueRay1))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(rightBlueRoadM1))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightBlueRayM1))
                        {
                            Move(11);
                        }
                    }
                    if (moveDown1Num == 1)
                    {
                        OpenOffMeshLink(rightBlueOffMeshlinkM1);
                    }
                    else
                    {
                        CloseOffMeshLink(rightBlueOffMeshlinkM1);
                    }
                }
                break;
            // The top view does nothing here, and Status never selects it.
            case "top":
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Orbits the camera about target. A one-finger drag turns it; otherwise it drifts toward the
    /// nearest side heading.
    /// </summary>
    private void camerarotate()
    {

        // The Mouse X and Mouse Y axes are read while a single touch moves, and each axis unit
        // turns 2.5 degrees.
        if (Input.touchCount == 1)//单点触控
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                float MouseX, MouseY;
                MouseX = Input.GetAxis("Mouse X");
                MouseY = -Input.GetAxis("Mouse Y");
                this.transform.RotateAround(target.transform.position, Vector3.up, MouseX * 2.5f);
                // Pitch is free from 0 to 75. Between 75 and 90 only a negative MouseY is applied,
                // which lowers the pitch back. At 300 and above (looking up) only a non-negative
                // one is applied, raising it toward 360. Other pitches get no vertical turn.
                if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
                {
                    this.transform.RotateAround(target.transform.position, transform.right, MouseY * 2.5f);
                }
                else if (transform.eulerAngles.x > 75 && MouseY < 0 && transform.eulerAngles.x <= 90)
                {
                    this.transform.RotateAround(target.transform.position, transform.right, MouseY * 2.5f);
                }
                else if (transform.eulerAngles.x >= 300 && MouseY >= 0)
                {
                    this.transform.RotateAround(target.transform.position, transform.right, MouseY * 2.5f);
                }
                // A drag frame skips the drift below.
                return;
            }
        }
        // With pitch from 75 to 180 (looking down), no drift happens.
        if (transform.eulerAngles.x > 75 && transform.eulerAngles.x <= 180)
        { }
        else
        {
            // Each 45-degree band turns yaw by rotateSpeed degrees per frame toward the nearest of
            // 0, 90, 180 and 270; Vector3.down lowers yaw and Vector3.up raises it. Example: yaw
            // 100 is in 90..135 and turns down toward 90, while yaw 60 turns up toward 90.
            if (transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360)
            {
                this.transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 45 && transform.eulerAngles.y < 90)
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 90 && transform.eulerAngles.y < 135)
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 135 && transform.eulerAngles.y < 180)
            {
                this.transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            // This band ends at 225, so yaw up to 225 turns down toward 180.
            if (transform.eulerAngles.y >= 180 && transform.eulerAngles.y < 225)
            {
                this.transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 225 && transform.eulerAngles.y < 270)
            {
                this.transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 270 && transform.eulerAngles.y < 315)
            {
                this.transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
        }

    }

    /// <summary>
    /// Picks the side view from the yaw in 90-degree sectors centred on 0, 90, 180 and 270. If
    /// pitch is in 75 to 180 (looking down), sceneNum is left unchanged. Update then keeps
    /// "freedom" and turns the triggers back on.
    /// </summary>
    private void Status()
    {
        if (transform.eulerAngles.x > 75 && transform.eulerAngles.x <= 180)
        { }
        else
        {
            if (transform.eulerAngles.y < 225 && transform.eulerAngles.y >= 135)
            {
                sceneNum = "front";
            }
            if (transform.eulerAngles.y < 315 && transform.eulerAngles.y >= 225)
            {
                sceneNum = "left";
            }
            if ((transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0) ||
(transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360))
            {
                sceneNum = "back";
            }
            if (transform.eulerAngles.y < 135 && transform.eulerAngles.y >= 45)
            {
                sceneNum = "right";
            }
        }
    }

    /// <summary>
    /// True when hitColour, the tile under the player, is one of the given transforms. A null array
    /// gives false.
    /// </summary>
    private bool ContainRoad(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform road in tf)
            {
                if (hitColour.transform == road)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The same test for any stored hit; used with hitPosition to check the clicked tile.
    /// </summary>
    private bool ContainColour(RaycastHit hit, Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform road in tf)
            {
                if (hit.transform == road)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Turns on the Collider of every element. A null array does nothing; an element without a
    /// Collider throws.
    /// </summary>
    private void OpenTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            
            for (int i = 0; i < tf.Length; i++)
            {
                tf[i].GetComponent<Collider>().enabled = true;
            }
        }
    }

    /// <summary>
    /// The counterpart of OpenTrigger, used when entering a side view so that only that view's
    /// roads come back on.
    /// </summary>
    private void CloseTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            
            for (int i = 0; i < tf.Length; i++)
            {
                tf[i].GetComponent<Collider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Turns on every Collider on tf and its active descendants. GetComponentsInChildren includes
    /// tf itself and skips inactive objects by default.
    /// </summary>
    private void OpenAllTrigger(Transform tf)
    {
        Collider[] triggers = tf.GetComponentsInChildren<Collider>();
        foreach (Collider t in triggers)
        {
            t.enabled = true;
        }
    }

    private void CloseAllTrigger(Transform tf)
    {
        Collider[] triggers = tf.GetComponentsInChildren<Collider>();
        foreach (Collider t in triggers)
        {
            t.enabled = false;
        }
    }

    //上点击
    private void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        // Activates the OffMeshLink on each element so the agent can route across it. An element
        // without one throws.
        if (offMeshLinkTF != null)
        {
            for (int i = 0; i < offMeshLinkTF.Length; i++)
            {
                offMeshLinkTF[i].GetComponent<OffMeshLink>().activated = true;
            }
        }
    }

    //不可点击
    private void CloseOffMeshLink(Transform[] offMeshLinkTF)
    {
        // Deactivated links drop out of the agent's path planning.
        if (offMeshLinkTF != null)
        {
            for (int i = 0; i < offMeshLinkTF.Length; i++)
            {
                offMeshLinkTF[i].GetComponent<OffMeshLink>().activated = false;
            }
        }
    }

    /// <summary>
    /// Deactivates every OffMeshLink on tf and its active descendants.
    /// </summary>
    private void CloseAllOffMeshLink(Transform tf)
    {
        OffMeshLink[] links = tf.GetComponentsInChildren<OffMeshLink>();
        foreach (OffMeshLink link in links)
        {
            link.activated = false;
        }
    }

    /// <summary>
    /// Sends the agent to the clicked spot on a short tap. A layerMaskNum of -1 means the free
    /// view; any other value is the layer the tile under the player must be on. road is worked out
    /// first, and the walk is tested only on the frame the button is released.
    /// </summary>
    private void Move(int layerMaskNum)
    {
        // A tagged object stands for its first child's position, but only in the base state paired
        // with the tag: SpecialPosition in state 1, SpecialPosition1 in state 4.
        if (layerMaskNum == -1)
        {
            if (hitPosition.transform != null)
            {
                if (hitPosition.transform.CompareTag("SpecialPosition") && rotateState == 1)
                {
                    road = hitPosition.transform.GetChild(0).transform.position;
                }
                else if (hitPosition.transform.CompareTag("SpecialPosition1") && rotateState == 4)
                {
                    road = hitPosition.transform.GetChild(0).transform.position;
                }
                else
                {
                    road = hitPosition.transform.position;
                }
            }
        }
        if (layerMaskNum != -1)
        {
            if (hitPosition.transform != null)
            {
                road = hitPosition.transform.position;

            }
        }

        // While a base turn is armed, the agent is kept aimed at its own tile, which holds the
        // piece still.
        if (rotateAllow == 1 && hitColour.transform != null)
        {
            agent.SetDestination(hitColour.transform.position);

        }
        // Probes 2 to 10 units below the piece for the tile's layer. The raycast reuses the saved
        // ray and refreshes hitPosition for later frames; road already holds this release's
        // target.
        if (layerMaskNum != -1 && Physics.Linecast(player.transform.position - 2f * Vector3.up,
        player.transform.position - 10f * Vector3.up, out hitRood, -1))
        {
            if (Physics.Raycast(ray, out hitPosition, 1000f, -1))
            {

                if (Input.GetMouseButtonUp(0))
                {
                    if (hitRood.transform.gameObject.layer == layerMaskNum)
                    {
                        // A walk starts only when a complete path to road exists, the press was a
                        // tap of 35 frames or less, and click.stime is 50. Otherwise the held
                        // counter is zeroed.
                        if (agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
                        {
                            if (MouseDownTime <= 35 && click.stime == 50)
                            {
                                PlaySanJiao();
                                agent.SetDestination(road);

                            }
                            else
                            {
                                MouseDownTime = 0;
                            }
                        }

                    }
                }

            }
        }
        // The free-view branch skips the layer test but keeps the path and tap checks.
        if (layerMaskNum == -1)
        {
            if (hitPosition.transform != null)
            {
                if (Physics.Raycast(ray, out hitPosition, 1000f, -1))
                {

                    if (Input.GetMouseButtonUp(0))
                    {
                        if (agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
                        {
                            if (MouseDownTime <= 35 && click.stime == 50)
                            {
                                PlaySanJiao();
                                agent.SetDestination(road);

                            }
                            else
                            {
                                MouseDownTime = 0;
                            }
                        }

                    }


                }
            }
        }
    }

    /// <summary>
    /// On a link in a side view, completes the link at once when the piece is within 5.5 units of
    /// either end, then waits 10 frames before the next one. Outside that radius nothing is done.
    /// </summary>
    private void OffMeshLinkTp()
    {
        if (agent.isOnOffMeshLink && sceneNum != "freedom")
        {
            if (time == 0)
            {
                if (Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.endPos) <= 5.5f)
                {
                    agent.CompleteOffMeshLink();
                    time = 10;

                }

                if (Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.startPos) <= 5.5f)
                {
                    agent.CompleteOffMeshLink();
                    time = 10;

                }
            }
        }
    }

    /// <summary>
    /// When the tile under the player is element 1 (or element 1 or 2 for arrays longer than two),
    /// lifts the piece to 5 units above element 0 and routes it there. A null or empty array does
    /// nothing.
    /// </summary>
    private void RepeatPoint(Transform[] tf)
    {
        if (tf != null)
        {
            if (tf.Length != 0)
            {
                if (tf.Length <= 2)
                {
                    if (tf[1] == hitColour.transform)
                    {
                        player.transform.position = tf[0].position + 5.0f * Vector3.up;
                        agent.SetDestination(tf[0].position);

                    }
                }
                else
                {
                    if ((tf[1] == hitColour.transform) || (tf[2] == hitColour.transform))
                    {
                        player.transform.position = tf[0].position + 5.0f * Vector3.up;
                        agent.SetDestination(tf[0].position);

                    }
                }
            }
        }

    }

   

    /// <summary>
    /// Sets the piece's three line colours from the layer of the tile beneath: layer 9 makes the
    /// first line opaque white, 10 opaque red and 11 opaque blue, with the other two lines
    /// half-transparent. Any other layer leaves the colours as the fade step left them.
    /// </summary>
    private void ChangeColour()
    {
        // When the line from mainCamera to this object is clear, or its first hit is not on layer
        // 8, each line's alpha drops to 0.2. If layerNum is 9, 10 or 11, the branches below
        // replace these colours in the same frame. Reading .material gives each renderer its own
        // material copy, so other objects sharing the material are untouched.
        if (!Physics.Linecast(mainCamera.position, transform.position, out hitPlayer, -1)
            || hitPlayer.transform.gameObject.layer != 8)
        {
            renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b, 0.2f);
            renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b, 0.2f);
            renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b, 0.2f);
        }
        
        if (hitColour.transform!=null)
        {
            layerNum = hitColour.transform.gameObject.layer;
        }
        if (layerNum == 9)
        {
            renderer[0].material.color = white;
            renderer[1].material.color = redTransparent;
            renderer[2].material.color = blueTransparent;
        }
        if (layerNum == 10)
        {
            renderer[0].material.color = red;
            renderer[1].material.color = blueTransparent;
            renderer[2].material.color = whiteTransparent;
        }
        if (layerNum == 11)
        {
            renderer[0].material.color = blue;
            renderer[1].material.color = redTransparent;
            renderer[2].material.color = whiteTransparent;
        }

    }
    /// <summary>
    /// Neutral look used in side views when the player is off that view's coloured roads.
    /// </summary>
    private void ChangeWhite()
    {
            renderer[0].material.color = white;
            renderer[1].material.color = whiteTransparent;
            renderer[2].material.color = whiteTransparent;
    }

    /// <summary>
    /// Performs one armed quarter turn of rotateBase. If the player is on the state's disRotate
    /// tiles or a rotateTrigger tile, the handle animation plays once and the turn is cancelled.
    /// Otherwise the base lerps toward the next orientation, and once Quaternion equality holds,
    /// rotateState advances and the flag clears. Worked example: with t = deltaTime × 4 at 60 fps,
    /// each frame closes about 6.7% of the remaining gap.
    /// </summary>
    private void RotateBaseMove()
    {
        if (rotateAllow == 1)
        {
            switch (rotateState)
            {
                case 1:
                    if (!ContainRoad(disRotate1) && !ContainRoad(rotateTrigger))
                    {
                        // After a full cycle the base sits at toolRotation. It is swapped for
                        // firstRotation, the same orientation, before lerping on to
                        // secondRotation.
                        if (rotateBase.rotation == toolRotation)
                        {
                            rotateBase.rotation = firstRotation;
                        }
                        if (rotateBase.rotation != secondRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, secondRotation, Time.deltaTime * 4.0f);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 2;
                        }
                    }
                    else
                    {
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");

                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }

                    break;
                case 2:
                    if (!ContainRoad(disRotate2) && !ContainRoad(rotateTrigger))
                    {
                        if (rotateBase.rotation != thirdRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, thirdRotation, Time.deltaTime * 4.0f);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 3;
                        }
                    }
                    else
                    {
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");
                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }
                    break;
                case 3:
                    if (!ContainRoad(disRotate3) && !ContainRoad(rotateTrigger))
                    {
                        if (rotateBase.rotation != forthRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, forthRotation, Time.deltaTime * 4.0f);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 4;
                        }
                    }
                    else
                    {
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");
                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }
                    break;
                case 4:
                    if (!ContainRoad(disRotate4) && !ContainRoad(rotateTrigger))
                    {
                        if (rotateBase.rotation != toolRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, toolRotation, Time.deltaTime * 4.0f);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 1;
                        }
                    }
                    else
                    {
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");

                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }
                    break;
                default:
                    break;

            }
        }
    }
    /// <summary>
    /// While the player stands on changeCube, moveBase moves up to 1 unit per frame, not scaled by
    /// time, toward (25, 20, 15); once within 0.1 it sets moveDown1Num to 1. Leaving the cube
    /// partway stops the slide where it is.
    /// </summary>
    private void MoveDown()
    {
        if (hitColour.transform != null)
        {
            if (hitColour.transform == changeCube)
            {
                if (Vector3.Distance(moveBase.position, new Vector3(25, 20, 15)) >= 0.1f)
                {
                    moveBase.position = Vector3.MoveTowards(moveBase.position, new Vector3(25, 20, 15), 1f);
                }
                else
                {
                    moveDown1Num = 1;
                }
            }
        }
    }
    /// <summary>
    /// Runs every frame that the player is on the goal tile, each time rereading and rewriting the
    /// save, Level.txt inside persistentDataPath. The file must already exist, otherwise the
    /// reader throws.
    /// </summary>
    private void FinalTarget()
    {
        if (hitColour.transform != null)
        {
            if (hitColour.transform == finalPoint)
            {
                // CreateText below replaces the file's whole content with the new JSON.
                FileInfo fi = new FileInfo(Application.persistentDataPath + "/Level.txt");
                panel.SetActive(true);
                StreamReader reader = new StreamReader(Application.persistentDataPath + "/Level.txt");
                string json = reader.ReadToEnd();
                reader.Close();
                reader.Dispose();

                // The text must parse into Level. Only level13 is changed, to 1, and the whole
                // object is written back.
                Level level = JsonUtility.FromJson<Level>(json);
                level.level13 = 1;
                string jsonstr = JsonUtility.ToJson(level);
                StreamWriter sw;
                sw = fi.CreateText();
                sw.Write(jsonstr);
                sw.Close();
                sw.Dispose();
            }
        }
    }
    private string JsonPath()
    {
        return Application.streamingAssetsPath + "Level.json";
    }
    /// <summary>
    /// Shows the marker 1 unit above road and plays its clip. It reads road, so Move calls it only
    /// after setting road.
    /// </summary>
    private void PlaySanJiao()
    {
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");
    }
}
