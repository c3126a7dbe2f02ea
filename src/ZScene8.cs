/*
 * Runs one puzzle level: each frame it probes the tile under the player, moves a camera rig, and
 * sends a NavMeshAgent to tapped tiles. A double-click switches between a free orbit view and one
 * of four fixed side views, chosen from the camera yaw. Each side view turns on its own colliders,
 * off-mesh links and tile highlights. A tap on the handle arms a rotating base that steps through
 * seven poses held in rotateState, and that state decides which nav areas, links and special tiles
 * apply. Update ties this together through shared hits: hitColour (ground under the player),
 * hitPosition (the tapped tile) and road (the chosen destination). Standing on finalPoint shows a
 * panel and saves level9 = 1 to a JSON text file.
 */
using UnityEngine;
using UnityEngine.AI;
using System.IO;


public class ZScene8 : MonoBehaviour
{
    /// <summary>
    /// Frame countdown that Update lowers by one until it reaches 0. OffMeshLinkTp acts only at 0
    /// and then sets it to 10, so links are force-completed at most once per ten frames. The first
    /// 50 frames of the scene do none.
    /// </summary>
    private int time = 50;
    /// <summary>
    /// Used with Time.deltaTime in Vector3.MoveTowards, which never overshoots, so the exact pose
    /// equality checks in Update are eventually met.
    /// </summary>
    private float screenSpeed = 250;//位置移动速度
    private float screenSpeed1 = 75;//角度移动速度
    /// <summary>
    /// Fixed camera poses for the side views. Update moves the rig toward the chosen pair and runs
    /// that side's tile logic only once position and angles match exactly.
    /// </summary>
    private Vector3 frontAngle = new Vector3(0, 180, 0);
    private Vector3 frontPosition = new Vector3(0, 20, 70);
    private Vector3 backAngle = new Vector3(0, 0, 0);
    /// <summary>
    /// Target used for the back view when the yaw starts between 315 and 360. MoveTowards moves
    /// each Euler component linearly, so from a yaw of 340 it turns 20 degrees up to 360 instead of
    /// 340 degrees down to 0.
    /// </summary>
    private Vector3 backAngle2 = new Vector3(0, 360, 0);
    private Vector3 backPosition = new Vector3(0, 20, -70);
    private Vector3 leftAngle = new Vector3(0, 270, 0);
    private Vector3 leftPosition = new Vector3(70, 20, 0);
    private Vector3 rightAngle = new Vector3(0, 90, 0);
    private Vector3 rightPosition = new Vector3(-70, 20, 0);
    private Vector3 topAngle = new Vector3(90, 0, 0);
    private Vector3 topPosition = new Vector3(0, 50, 0);//z轴加180度//y轴加180度
    /// <summary>
    /// Base poses for rotateState 1, 2 and 3. State 1 rests at firstRotation, 2 at secondRotation
    /// and 3 at thirdRotation, and RotateBaseMove lerps between them.
    /// </summary>
    Quaternion firstRotation = Quaternion.Euler(-90, 0, -90);//-90,90//横置方块
    Quaternion secondRotation = Quaternion.Euler(-90, 0, 0);//0,0//变化方块
    Quaternion thirdRotation = Quaternion.Euler(-90, 0, 90);//90,-90//反向变化方块

    /// <summary>
    /// Pose the changeCube turns to in RotateChange. Reaching it moves the base into the 4 to 7
    /// cycle.
    /// </summary>
    Quaternion changeRotation = Quaternion.Euler(0, 270, 0);

    /// <summary>
    /// Base poses for states 4 to 7. Finishing each one leads to the next: 4 goes to forth, 5 to
    /// fifth, 6 to sixth and 7 to seventh, and then back to 4.
    /// </summary>
    Quaternion forthRotation = Quaternion.Euler(0, 0, -90);
    Quaternion fifthRotation = Quaternion.Euler(90, 90, 0);
    Quaternion sixthRotation = Quaternion.Euler(0, 180, 90);
    Quaternion seventhRotation = Quaternion.Euler(270, 270, 0);

    /// <summary>
    /// Rotation state, 1 to 7. States 1 to 3 move back and forth as 1, 2, 3, 2, 1. States 4 to 7
    /// loop after RotateChange sets 4. Update, Move and the side-view cases all branch on it.
    /// </summary>
    int rotateState = 1;
    //方块7个状态

    int frontLayer = 8;
    /// <summary>
    /// NavMesh area bits. allLayer is 121 = 64 + 32 + 16 + 8 + 1, so subtracting a bit that is set
    /// in it clears just that area from the mask.
    /// </summary>
    int backLayer = 16;
    int rightLayer = 32;
    int leftLayer = 64;
    //层级
    int allLayer = 121;//所有入口层的层级

    /// <summary>
    /// The player needs child objects Line001, Line002 and Line003 with MeshRenderers, plus an
    /// Animation and a NavMeshAgent; Start looks all of these up.
    /// </summary>
    public Transform player;
    public Transform playerCamera;
    /// <summary>
    /// Every Collider under this root, the root included, is switched off together on entering a
    /// side view and back on when leaving it.
    /// </summary>
    public Transform AllTrigerFather;
    /// <summary>
    /// Every OffMeshLink under this root is deactivated each frame in the free view. The side views
    /// then activate only their own arrays.
    /// </summary>
    public Transform AllOffMeshLinkFather;

    /// <summary>
    /// The object that RotateBaseMove turns. Its rotation is compared with the seven pose fields
    /// above.
    /// </summary>
    public Transform rotateBase;
    /// <summary>
    /// Tapping this object, which must be on layer 1, arms rotation. Its Animation plays the
    /// refusal clip when a rotation is blocked.
    /// </summary>
    public Transform rotatehandle;
    NavMeshAgent agent;
    private string sceneNum;
    /// <summary>
    /// Sibling MouseClick component. Update and Move rely on its DoubleClick, AllowMove and stime
    /// members; a tap only walks when stime equals 50.
    /// </summary>
    MouseClick click;
    /// <summary>
    /// Free-view pose saved on entering a side view and restored on leaving it.
    /// </summary>
    private Vector3 position;
    private Vector3 angle;
    /// <summary>
    /// Only slots 0 to 2 are filled in Start; ChangeColour and ChangeWhite use just those three.
    /// </summary>
    MeshRenderer[] renderer = new MeshRenderer[5];
    /// <summary>
    /// Opaque and half-alpha tints for the player lines. ChangeColour picks red or white schemes
    /// from the layer of the tile under the player.
    /// </summary>
    Color white = new Color(212f / 255f, 191f / 255f, 164f / 255f, 1);
    Color whiteTransparent = new Color(212f / 255f, 191f / 255f, 164f / 255f, 0.5f);
    Color red = new Color(229f / 255f, 135f / 255f, 128f / 255f, 1);
    Color redTransparent = new Color(229f / 255f, 135f / 255f, 128f / 255f, 0.5f);
    Color test = new Color(229f / 255f, 112f / 255f, 128f / 255f, 1);

    /// <summary>
    /// Set to 1 by a handle tap or while RotateChange runs. While it is 1, RotateBaseMove advances
    /// the base and Move keeps re-targeting the tile under the player.
    /// </summary>
    private int rotateAllow;
    /// <summary>
    /// Lets the refusal animation play once per handle tap. It is cleared together with rotateAllow
    /// when a blocked rotation is refused.
    /// </summary>
    private int animPlayAllow;

    /// <summary>
    /// The per-side arrays below are matched by reference: ContainRoad checks them against the tile
    /// under the player and ContainColour against the tapped tile. Link arrays need an OffMeshLink
    /// on each element and trigger arrays need a Collider, since Open and Close read these without
    /// checks.
    /// </summary>
    public Transform[] frontOffMeshlink;//正前方出口

    /// <summary>
    /// Each frame in the front view, the player's lines reset to white unless the tile under the
    /// player is in this set.
    /// </summary>
    public Transform[] allFrontRedRood;//正前方上层
    public Transform[] frontRedRay;
    public Transform[] frontRedRoad;
    public Transform[] frontCloseObject;
    public Transform[] frontRepeatPoint;

    public Transform[] frontSpecial1;//正前方可以来往




    public Transform[] backOffMeshlink;//正后方出口

    public Transform[] allBackRedRoad;//正后方上层
    public Transform[] backRedRay;
    public Transform[] backRedRoad;
    public Transform[] backCloseObject;
    public Transform[] backRepeatPoint;

    public Transform[] backSpecial;//正后方1特殊关闭
    public Transform[] backSpecial1;//正后方2特殊开启
    public Transform[] backSpecial2;//左右方进正后方
    public Transform[] backSpecial3;//上下方进正后方





    public Transform[] rightOffMeshlink;//正右方出口
    public Transform[] rightOffMeshlink1;//正左边方出口

    public Transform[] rightRedRay;//用到的射线
    public Transform[] rightRedRoad;
    public Transform[] allRightRedRood;
    public Transform[] specialRightRedRood;
    public Transform[] rightRedRay1;
    public Transform[] rightRedRoad1;
    public Transform[] rightCloseObject;
    public Transform[] rightRepeatPoint;

    public Transform[] rightSpecial1;//正右方特殊关闭
    public Transform[] rightSpecial2;//正左方特殊关闭



    public Transform[] leftOffMeshlink;//正左方出口
    public Transform[] leftOffMeshlink1;//正左上方出口
    public Transform[] leftOffMeshlink2;//正左前方出口
    public Transform[] leftOffMeshlink3;//正左后方出口

    public Transform[] allLeftRedRood;//正左方上下层
    public Transform[] leftRedRay;
    public Transform[] leftRedRoad;
    public Transform[] leftRedRay1;
    public Transform[] leftRedRoad1;
    public Transform[] leftRedRay2;
    public Transform[] leftRedRoad2;
    public Transform[] leftRedRay3;
    public Transform[] leftRedRoad3;
    public Transform[] leftCloseObject;
    public Transform[] leftRepeatPoint;


    public Transform[] leftSpecial1;//正左方上层特殊关闭



    /// <summary>
    /// disRotate1 blocks the moves into states 2 and 1 from states 1, 3 and the return leg of 2.
    /// disRotate2 blocks the move from 2 to 3 and from 5 to 6.
    /// </summary>
    public Transform[] disRotate1;
    public Transform[] disRotate2;
    public Transform[] disRotate3;
    public Transform[] disRotate4;
    /// <summary>
    /// Standing on any of these tiles blocks every base rotation. Their colliders are also switched
    /// off on entering a side view.
    /// </summary>
    public Transform[] moveTrigger;


    /// <summary>
    /// Last area mask written to the agent. Only states 3, 6 and 7 write it; other states leave
    /// agent.areaMask as it was last set.
    /// </summary>
    private int navLayer;

    Animation handleAnim;
    Animation rotatePointAnim;

    private RaycastHit firstHitPosition;
    /// <summary>
    /// Counts frames while the left button is held. Move accepts a tap only when the count is 35 or
    /// less, so a longer press is not treated as a walk command.
    /// </summary>
    private int MouseDownTime;

    /// <summary>
    /// Result of the downward linecast under the player, checked against every layer. Most tile
    /// checks (ContainRoad, RepeatPoint, colours, FinalTarget) read its transform, which is null
    /// when nothing lies between 1 and 10 units below.
    /// </summary>
    private RaycastHit hitColour;
    private RaycastHit hitHandle;

    int repeatPointCount;

    /// <summary>
    /// Follows the rig's position and yaw with 15 degrees more pitch.
    /// </summary>
    public Transform light;
    /// <summary>
    /// Pivot for the free-view orbit and the yaw snapping in camerarotate.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Degrees turned per frame by the snap drift. It is not scaled by Time.deltaTime.
    /// </summary>
    public float rotateSpeed;
    /// <summary>
    /// Ground hit from 2 to 10 units under the player. Move(10) requires its layer to be 10 before
    /// a side-view walk is accepted.
    /// </summary>
    private RaycastHit hitRood;
    /// <summary>
    /// Tile under the last tap. It is filled when the button is released, and Move casts the stored
    /// ray again each frame.
    /// </summary>
    private RaycastHit hitPosition;
    private Ray ray;
    private NavMeshPath path;
    /// <summary>
    /// Destination Move derives from hitPosition. PlaySanJiao also places the marker here, so it
    /// must be set before that call.
    /// </summary>
    private Vector3 road;
    Animation anim;
    /// <summary>
    /// Layer of the last tile found under the player. It keeps its old value when the probe misses,
    /// so the colour scheme stays.
    /// </summary>
    private int layerNum;

    /// <summary>
    /// ChangeColour lines from this camera to the rig to decide whether the player's lines fade.
    /// </summary>
    public Transform mainCamera;
    private RaycastHit hitPlayer;

    /// <summary>
    /// Direction flag for state 2. A value of 1 (arriving from state 1) goes on to state 3; a value
    /// of 0 (arriving from state 3) goes back to state 1.
    /// </summary>
    private int rotateBaseMoveNum;
    /// <summary>
    /// Set to null once the change turn finishes, which stops both RotateChange and the block
    /// animation in Update.
    /// </summary>
    public Transform changePoint;
    public Transform changeCube;
    /// <summary>
    /// Standing on this tile triggers the save in FinalTarget.
    /// </summary>
    public Transform finalPoint;

    public GameObject panel;

    /// <summary>
    /// Marker placed one unit above each accepted destination.
    /// </summary>
    public GameObject sanjiao;
    Animation sanjiaoAnim;

    /// <summary>
    /// Caches components and starts in the free view. changePoint must be assigned here, even
    /// though later code allows it to be null.
    /// </summary>
    void Start()
    {
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();

        anim = player.GetComponent<Animation>();
        rotatePointAnim = changePoint.GetComponent<Animation>();

        layerNum = 0;
        navLayer = 1;
        sceneNum = "freedom";
        click = GetComponent<MouseClick>();
        agent = player.GetComponent<NavMeshAgent>();
        path = new NavMeshPath();
        handleAnim = rotatehandle.GetComponent<Animation>();
        sanjiaoAnim = sanjiao.GetComponent<Animation>();
    }


    /// <summary>
    /// Call order matters. FinalTarget, RotateChange and RotateBaseMove run before this frame's
    /// ground linecast, so they see the previous frame's hitColour; the view switch and Move see
    /// the current one.
    /// </summary>
    void Update()
    {
		FinalTarget();
		
        click.AllowMove();


        print(rotateState);
        print(sceneNum);

        if (rotateState == 3)//解决banck层与右层3状态重合问题
        {
            // In state 3 the mask is 121 - 32 - 16 = 73, which leaves areas 1, 8 and 64.
            navLayer = allLayer - rightLayer - backLayer;
            agent.areaMask = navLayer;
        }

        if (rotateState == 6)//解决banck层与左上层重合问题
        {
            // In state 6 the mask is 121 - 32 - 16 - 8 = 65, which leaves areas 1 and 64.
            navLayer = allLayer - rightLayer - backLayer - frontLayer;
            agent.areaMask = navLayer;
        }

        if (rotateState == 7)
        {
            // In state 7 the mask is 121 - 32 - 8 - 64 = 17, which leaves areas 1 and 16.
            navLayer = allLayer - rightLayer - frontLayer - leftLayer;
            agent.areaMask = navLayer;
        }

        // The block animation plays only outside states 3, 6 and 7, and only while changePoint has
        // not been cleared.
        if (rotateState != 3 && rotateState != 6 && rotateState != 7 && changePoint != null)
        {
            rotatePointAnim.Play("旋转方块");
        }

        RotateChange();
        RotateBaseMove();

        anim.Play("菱形");//播放安卓端动画

        // Fills hitColour for the rest of this frame. A miss leaves it with a null transform.
        Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour, -1);
        // This object is the view rig: the camera copies its pose and the light copies its
        // position.
        playerCamera.position = transform.position;
        //摄像机一直跟随
        playerCamera.eulerAngles = transform.eulerAngles;
        light.position = transform.position;
        light.eulerAngles = new Vector3(transform.eulerAngles.x + 15, transform.eulerAngles.y, 0);

        //鼠标按下状态下，鼠标静止不动就会一直加
        if (Input.GetMouseButton(0))
        {
            // On the press frame both this and the reset below run. The reset comes second, so
            // counting starts from 0; a press held 20 frames reads 20 on release.
            MouseDownTime += 1;
        }
        //鼠标按下的瞬间会把数赋值为0
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownTime = 0;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // The ray is kept in a field, and Move casts it again on later frames to refresh
            // hitPosition.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000, -1);
            // The mask 1 << 1 means layer 1 only, so only the handle's own collider can arm the
            // rotation.
            Physics.Raycast(ray, out hitHandle, 1000, 1 << 1);
            if (hitHandle.transform != null && hitHandle.transform == rotatehandle)
            {
                rotateAllow = 1;
                animPlayAllow = 1;
            }

        }


        // Counts down to 0 and stays there until OffMeshLinkTp sets it again.
        if (time != 0)
        {
            time -= 1;
        }


        //自由视觉状态下，双击会进入场景状态
        if (click.DoubleClick())
        {
            // Resets the click timer, so the taps in a double-click do not also count as a walk
            // command in Move.
            click.stime = 0;

            // Toggling the agent off and on drops its current path before it is sent to the tile
            // it stands on, so the player stops in place.
            if (hitColour.transform != null)
            {
                agent.enabled = false;
                agent.enabled = true;

                agent.SetDestination(hitColour.transform.position);
            }

            if (sceneNum == "freedom")
            {
                // Allows one RepeatPoint check per side-view visit.
                repeatPointCount = 0;
                // 256 is 1 << 8, so the camera draws only layer 8 while a side view is chosen.
                playerCamera.GetComponent<Camera>().cullingMask = 256;//界面隐藏
                position = transform.position;
                angle = transform.eulerAngles;

                // Colliders are switched off here; the chosen side's case turns on its own set
                // again each frame.
                CloseAllTrigger(AllTrigerFather);
                CloseTrigger(moveTrigger);
                // Status only changes sceneNum when the pitch is in range. Above that range
                // sceneNum stays "freedom".
                Status();
                // A pitch that picks no side keeps the free view: every layer, and the triggers on.
                if (sceneNum == "freedom")
                {
                    playerCamera.GetComponent<Camera>().cullingMask = -1;
                    OpenAllTrigger(AllTrigerFather);
                    OpenTrigger(moveTrigger);
                }

            }
            else
            {
                // Leaving a side view shows every layer, turns the colliders back on and puts the
                // rig back at the saved free-view pose.
                playerCamera.GetComponent<Camera>().cullingMask = -1;//界面显示
                sceneNum = "freedom";
                OpenAllTrigger(AllTrigerFather);
                OpenTrigger(moveTrigger);
                transform.position = position;
                transform.eulerAngles = angle;
            }

        }




        // Per-frame logic for the current view. Each side first moves toward its pose and runs its
        // tile rules only once the pose is reached.
        switch (sceneNum)
        {
            case "freedom":
                // The free view closes every link each frame, tints by tile, orbits, and walks to
                // any tapped tile with Move(-1).
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                ChangeColour();
                camerarotate();
                Move(-1);

                break;
            case "front":
                OpenTrigger(allFrontRedRood);

                // Exact equality works because MoveTowards lands on the target once the remaining
                // distance is smaller than one step.
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    // A pitch above 180 is set to 1, so MoveTowards goes 1 to 0 instead of
                    // sweeping down from, say, 350 through 180.
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);

                }
                else
                {
                    // Off the front tile set the lines go white. The special set also whitens in
                    // states 1 and 4.
                    if (!ContainRoad(allFrontRedRood))
                    {
                        ChangeWhite();
                    }

                    if (ContainRoad(frontSpecial1))
                    {
                        if (rotateState == 1 || rotateState == 4)
                        {
                            ChangeWhite();
                        }
                    }

                    // On a front road tile, links near their ends are completed, and a tap on a
                    // front ray tile walks only if the player stands on a layer 10 tile.
                    if (ContainRoad(frontRedRoad))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRay))
                        {
                            Move(10);
                        }
                    }

                    // Front exits open only in state 2 and are closed in every other state.
                    if (rotateState == 2)
                    {
                        OpenOffMeshLink(frontOffMeshlink);
                    }
                    else
                    {
                        CloseOffMeshLink(frontOffMeshlink);
                    }
                }

                break;
            case "back":
                OpenTrigger(allBackRedRoad);
                if (transform.eulerAngles != backAngle || transform.position != backPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }

                    // Yaw in 315 to 360 heads for 360 and anything else heads for 0. Both are the
                    // same facing, and each turns the short way.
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
                    // The back view whitens off its tile set, and also on special sets tied to
                    // states 2, 1 or 4, 7 and 6.
                    if (!ContainRoad(allBackRedRoad))
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(backSpecial) && rotateState == 2)//正后方1特殊关闭
                    {
                        ChangeWhite();
                    }

                    if (ContainRoad(backSpecial1))//正后方1特殊关闭
                    {
                        if (rotateState == 1 || rotateState == 4)
                        {
                            ChangeWhite();
                        }
                    }

                    if (ContainRoad(backSpecial2) && rotateState == 7)
                    {
                        ChangeWhite();
                    }

                    if (ContainRoad(backSpecial3) && rotateState == 6)
                    {
                        ChangeWhite();
                    }
                    // Same walk rule as the front: links are completed near their ends, and tapped
                    // back ray tiles walk from a layer 10 tile.
                    if (ContainRoad(backRedRoad))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backRedRay))
                        {
                            Move(10);
                        }
                    }

                    // Back exits stay open in every state except 2.
                    if (rotateState != 2)//正后方1状态防止点脚点到tp点报错
                    {
                        OpenOffMeshLink(backOffMeshlink);
                    }
                    else
                    {
                        CloseOffMeshLink(backOffMeshlink);
                    }
                }

                break;
            case "left":

                OpenTrigger(allLeftRedRood);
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
                    // Runs once per visit, after the pose is reached. It may warp the player off a
                    // repeat tile to that array's first point.
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(leftRepeatPoint);
                        repeatPointCount = 1;
                    }

                    // The left view whitens off its tile set, and on the upper special tiles in
                    // state 2.
                    if (!ContainRoad(allLeftRedRood))
                    {
                        ChangeWhite();
                    }

                    if (ContainRoad(leftSpecial1) && rotateState == 2)//正后方1特殊关闭
                    {
                        ChangeWhite();
                    }

                    // The left view has four road and ray pairs. Each one completes links and
                    // walks on a tap just like the front pair.
                    if (ContainRoad(leftRedRoad))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftRedRay))
                        {
                            Move(10);
                        }
                    }

                    //123中保留1233代码
                    if (ContainRoad(leftRedRoad1))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftRedRay1))
                        {
                            Move(10);
                        }
                    }

                    if (ContainRoad(leftRedRoad2))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftRedRay2))
                        {
                            Move(10);
                        }
                    }


                    if (ContainRoad(leftRedRoad3))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftRedRay3))
                        {
                            Move(10);
                        }
                    }
                    //文章中的123状态
                    if (rotateState == 1)
                    {
                        // Exactly one left exit set is open per state: set 0 in state 1, set 1 in
                        // state 5, set 3 in state 6 and set 2 in state 7. In states 2, 3 and 4
                        // none is open.
                        OpenOffMeshLink(leftOffMeshlink);
                    }
                    else
                    {
                        CloseOffMeshLink(leftOffMeshlink);
                    }
                    if (rotateState == 5)
                    {
                        OpenOffMeshLink(leftOffMeshlink1);
                    }
                    else
                    {
                        CloseOffMeshLink(leftOffMeshlink1);
                    }

                    //123中的保留的2状态
                    if (rotateState == 6)
                    {
                        OpenOffMeshLink(leftOffMeshlink3);
                    }
                    else
                    {
                        CloseOffMeshLink(leftOffMeshlink3);
                    }
                    //123中的保留的3状态
                    if (rotateState == 7)
                    {
                        OpenOffMeshLink(leftOffMeshlink2);
                    }
                    else
                    {
                        CloseOffMeshLink(leftOffMeshlink2);
                    }
                }

                break;
            case "right":

                OpenTrigger(allRightRedRood);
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
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(rightRepeatPoint);
                        repeatPointCount = 1;
                    }

                    // The right view whitens off its tile set, and in state 2 also on the special
                    // tiles.
                    if (!ContainRoad(allRightRedRood) || (rotateState == 2 && ContainRoad(specialRightRedRood)))
                    {
                        ChangeWhite();
                    }
                    //8面上要来回走动，要不动就不影响走只是关了一些路

                    if (ContainRoad(rightSpecial1) && rotateState == 2)
                    {
                        ChangeWhite();
                    }

                    if (ContainRoad(rightSpecial2) && rotateState == 6)
                    {
                        ChangeWhite();
                    }

                    if (ContainRoad(rightRedRoad))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightRedRay))
                        {
                            Move(10);

                        }
                    }

                    // The second right road pair is ignored in state 2, so there its links are not
                    // completed and its ray tiles do not walk.
                    if (ContainRoad(rightRedRoad1) && rotateState != 2)
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightRedRay1))
                        {
                            Move(10);
                        }
                    }

                    // Right exits open in states 1 and 4. The second set opens only in state 5.
                    if (rotateState == 1 || rotateState == 4)
                    {
                        OpenOffMeshLink(rightOffMeshlink);
                    }
                    else
                    {
                        CloseOffMeshLink(rightOffMeshlink);
                    }

                    if (rotateState == 5)
                    {
                        OpenOffMeshLink(rightOffMeshlink1);
                    }
                    else
                    {
                        CloseOffMeshLink(rightOffMeshlink1);
                    }
                }

                break;
            case "top":
                // Status never sets "top", so this case is reached only if sceneNum is set to it
                // elsewhere.
                break;
        }
    }

    /// <summary>
    /// With a one-finger drag the rig orbits target: yaw follows Mouse X and pitch follows Mouse Y,
    /// each times 2.5 degrees. Without a drag, the yaw drifts toward a face.
    /// </summary>
    void camerarotate()
    {
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            float x, y;

            // Mouse axes are read during a touch drag; on mobile Unity feeds the touch delta into
            // them.
            x = Input.GetAxis("Mouse X");
            y = -Input.GetAxis("Mouse Y");
            // Yaw turns around world up through target, so the rig keeps its distance from the
            // pivot.
            transform.RotateAround(target.transform.position, Vector3.up, x * 2.5f);
            // Since eulerAngles.x lies in 0 to 360, this is the 0 to 75 band, where pitch moves
            // freely.
            if (transform.eulerAngles.x <= 75f && transform.eulerAngles.x >= -1)
            {
                transform.RotateAround(target.transform.position, transform.right, y * 2.5f);

            }
            else
            {
                // Between 75 and 90 only y < 0 is accepted, which lowers the pitch. For example,
                // pitch 80 with y = -0.4 turns by -1 degree to 79.
                if (transform.eulerAngles.x > 75 && y < 0 && transform.eulerAngles.x <= 90)
                {
                    transform.RotateAround(target.transform.position, transform.right, y * 2.5f);
                }
                else
                {
                    // At 300 or above (looking up) only y >= 0 is accepted, which turns the pitch
                    // back toward 0. Pitch between 90 and 300 takes no pitch input at all.
                    if (transform.eulerAngles.x >= 300 && y >= 0)
                    {
                        transform.RotateAround(target.transform.position, transform.right, y * 2.5f);
                    }
                }
            }

        }
        else
        {
            // With no drag, the yaw drifts at rotateSpeed per frame toward the nearest multiple of
            // 90, with 180 to 225 treated as the down side, for a face-on rest. Each 45 degree
            // band turns toward its 90 degree face.
            if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
            {
                // Turning around Vector3.down lowers the yaw and Vector3.up raises it. A yaw of 30
                // falls toward 0 and 60 rises toward 90. There is no stop band, so the yaw keeps
                // alternating by rotateSpeed around the face angle.
                if (transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
                {
                    transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
                }
                if (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360)
                {
                    transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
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
                    transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
                }
                if (transform.eulerAngles.y >= 180 && transform.eulerAngles.y < 225)
                {
                    transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
                }
                if (transform.eulerAngles.y >= 225 && transform.eulerAngles.y < 270)
                {
                    transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
                }
                if (transform.eulerAngles.y >= 270 && transform.eulerAngles.y < 315)
                {
                    transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
                }
            }
        }

    }

    /// <summary>
    /// Picks the side view from the yaw, but only when the pitch is 75 or less or above 180. The
    /// four bands do not overlap, so at most one assignment runs. For example, yaw 200 gives front
    /// and yaw 10 gives back.
    /// </summary>
    void Status()
    {
        if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
        {
            // The bands are 135 to 225 for front, 225 to 315 for left, 315 to 45 (wrapping) for
            // back and 45 to 135 for right.
            if (transform.eulerAngles.y < 225 && transform.eulerAngles.y >= 135)
            {
                sceneNum = "front";
            }
            if (transform.eulerAngles.y < 315 && transform.eulerAngles.y >= 225)
            {
                sceneNum = "left";
            }
            if ((transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0) || (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360))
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
    /// True when the tile under the player is one of the array's transforms, matched by reference.
    /// A null array gives false. With Unity's null equality, an empty slot matches when the probe
    /// hit nothing.
    /// </summary>
    bool ContainRoad(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform child in tf)
            {
                if (hitColour.transform == child)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same reference match as ContainRoad, but against any given hit; used with the tapped tile.
    /// </summary>
    bool ContainColour(RaycastHit hit, Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform child in tf)
            {
                if (hit.transform == child)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Enables the Collider on each element. An element without one throws.
    /// </summary>
    void OpenTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform child in tf)
            {
                child.GetComponent<Collider>().enabled = true;
            }
        }
    }

    void CloseTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform child in tf)
            {
                child.GetComponent<Collider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// GetComponentsInChildren includes the root itself but skips inactive objects, so colliders on
    /// inactive children are left as they are.
    /// </summary>
    void OpenAllTrigger(Transform tf)
    {
        foreach (Collider child in tf.GetComponentsInChildren<Collider>())
        {
            child.enabled = true;
        }
    }

    void CloseAllTrigger(Transform tf)
    {
        foreach (Collider child in tf.GetComponentsInChildren<Collider>())
        {
            child.enabled = false;
        }
    }

    /// <summary>
    /// Sets activated on each element's OffMeshLink. An element without one throws.
    /// </summary>
    void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform child in offMeshLinkTF)
            {
                child.GetComponent<OffMeshLink>().activated = true;
            }
        }
    }

    void CloseOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform child in offMeshLinkTF)
            {
                child.GetComponent<OffMeshLink>().activated = false;
            }
        }
    }

    /// <summary>
    /// Deactivates every active OffMeshLink under the root, including the root's own.
    /// </summary>
    void CloseAllOffMeshLink(Transform tf)
    {
        foreach (OffMeshLink child in tf.GetComponentsInChildren<OffMeshLink>())
        {
            child.activated = false;
        }
    }

    /// <summary>
    /// layerMaskNum is -1 for the free view. Otherwise it is the layer the player's ground must be
    /// on. The method picks road from the tapped tile, holds the player while the base turns, and
    /// on release walks if the path is complete and the tap was short.
    /// </summary>
    void Move(int layerMaskNum)
    {
        // Tagged special tiles send the player to their first child instead of the tile itself,
        // but only in the state tied to each tag. The free view checks four tags.
        if (layerMaskNum == -1)//红土
        {
            if (hitPosition.transform != null)
            {
                if (hitPosition.transform.CompareTag("SpecialPosition") && rotateState == 6)
                {
                    road = hitPosition.transform.GetChild(0).transform.position;
                }
                else if (hitPosition.transform.CompareTag("SpecialPosition1") && rotateState == 5)//进五状态正右方自动走到正后方特殊点
                {
                    road = hitPosition.transform.GetChild(0).transform.position;
                }
                else if (hitPosition.transform.CompareTag("SpecialPosition2") && rotateState == 6)
                {
                    road = hitPosition.transform.GetChild(0).transform.position;
                }

                else if (hitPosition.transform.CompareTag("SpecialPosition3") && rotateState == 5)//进五状态正右方自动走到正后方特殊点
                {
                    road = hitPosition.transform.GetChild(0).transform.position;
                }
                else
                {
                    road = hitPosition.transform.position; 
                }

            }
        }

        // Side views redirect only two special tags. SpecialPosition1 and SpecialPosition2 tiles
        // are walked to directly here.
        if (layerMaskNum != -1)//特殊点关掉的情况下
        {
            if (hitPosition.transform != null)
            {
                if (hitPosition.transform.CompareTag("SpecialPosition") && rotateState == 6)
                {
                    road = hitPosition.transform.GetChild(0).transform.position;
                }
                else if (hitPosition.transform.CompareTag("SpecialPosition3") && rotateState == 5)//进五状态正右方自动走到正后方特殊点
                {
                    road = hitPosition.transform.GetChild(0).transform.position;
                }
                else
                {
                    road = hitPosition.transform.position;
                }

            }
        }

        //保证自动点击的值的存在
        if (rotateAllow == 1 && hitColour.transform != null)
        {
            // This runs every frame that rotateAllow is 1 and keeps re-targeting the standing
            // tile, so the player holds position while the cube turns, while there is a tile under
            // the player.
            if (hitColour.transform.tag == "SpecialPosition")
            {
                // A SpecialPosition tile in states 5 to 7 holds the player at its first child; any
                // other tile holds the player at the tile itself.
                if (rotateState == 5 || rotateState == 6 || rotateState == 7)
                {
                    agent.SetDestination(hitColour.transform.GetChild(0).transform.position);
                }
                else
                {
                    agent.SetDestination(hitColour.transform.position);
                }
            }
            else
            {
                agent.SetDestination(hitColour.transform.position);
            }
        }

        if (layerMaskNum != -1)
        {
            // The ground under the player (2 to 10 below) must be found, and the stored ray is
            // cast again, refreshing hitPosition for the next frame's road.
            if (Physics.Linecast(player.transform.position - 2 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitRood, -1) && Physics.Raycast(ray, out hitPosition, 1000, -1))
            {
                if (Input.GetMouseButtonUp(0))
                {

                    // CalculatePath fills the shared path, and only a complete path is accepted,
                    // so taps on unreachable tiles are ignored.
                    if (hitRood.transform.gameObject.layer == layerMaskNum && agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
                    {
                        // The tap must last 35 frames or fewer, and MouseClick's stime must read
                        // 50; otherwise the press count is reset and nothing moves.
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
        else
        {
            // The free view skips the ground layer test. It still needs an earlier tapped tile and
            // a fresh hit from the stored ray.
            if (hitPosition.transform != null && Physics.Raycast(ray, out hitPosition, 1000, -1))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    if (agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
                    {
                        print(hitPosition.transform.tag);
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



    /// <summary>
    /// In side views, once the cooldown is 0, an agent standing on an off-mesh link is finished at
    /// once when within 5.5 units of either end. This teleports it across, and the cooldown
    /// restarts at 10 frames.
    /// </summary>
    void OffMeshLinkTp()
    {
        if (agent.isOnOffMeshLink && sceneNum != "freedom" && time == 0)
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

    /// <summary>
    /// If the player stands on tf[1], or on tf[2] when the array has three or more elements, the
    /// agent warps 4 units above tf[0]. With tf[0] at (10, 0, 5) it lands at (10, 4, 5).
    /// </summary>
    void RepeatPoint(Transform[] tf)
    {
        if (tf != null)
        {
            if (tf.Length != 0)
            {
                if (tf.Length <= 2)
                {
                    if (tf[1] == hitColour.transform)
                    {
                        agent.Warp(tf[0].position + 4 * Vector3.up);
                    }
                }
                else
                {
                    if (tf[1] == hitColour.transform || tf[2] == hitColour.transform)
                    {
                        agent.Warp(tf[0].position + 4 * Vector3.up);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Fades the player's lines when the view line is not blocked by layer 8, then applies a red or
    /// white scheme for tiles on layers 9 and 10. Those schemes set alpha again and so override the
    /// fade.
    /// </summary>
    void ChangeColour()
    {
        // Alpha 0.2 is applied when the line from mainCamera to the rig hits nothing, or when it
        // hits something not on layer 8.
        if (!Physics.Linecast(mainCamera.position, transform.position, out hitPlayer, -1) || hitPlayer.transform.gameObject.layer != 8)
        {
            renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b, 0.2f);
            renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b, 0.2f);
            renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b, 0.2f);

        }

        if (hitColour.transform != null)
        {
            layerNum = hitColour.transform.gameObject.layer;
        }
        if (layerNum == 9)
        {
            renderer[0].material.color = white;
            renderer[1].material.color = redTransparent;
            renderer[2].material.color = whiteTransparent;
        }
        if (layerNum == 10)
        {
            renderer[0].material.color = red;
            renderer[1].material.color = whiteTransparent;
            renderer[2].material.color = whiteTransparent;
        }
    }

    /// <summary>
    /// Plain scheme: an opaque first line and two half-alpha lines.
    /// </summary>
    void ChangeWhite()
    {
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }

    /// <summary>
    /// Advances the base one pose per armed tap. Each state turns toward its target and then stores
    /// the next state. If the player stands on a blocking tile, the move is refused, the handle
    /// clip plays once and rotateAllow is cleared, even partway through a turn.
    /// </summary>
    void RotateBaseMove()
    {
        if (rotateAllow == 1)
        {
            switch (rotateState)
            {
                case 1:
                    if (!ContainRoad(disRotate1) && !ContainRoad(moveTrigger))
                    {
                        // Unity's Quaternion equality allows a small tolerance, so the Lerp below,
                        // which only approaches its target, still ends.
                        if (rotateBase.rotation != secondRotation)
                        {
                            // Each frame covers a 4 × deltaTime share of the remaining turn, about
                            // 6.7 percent at 60 fps, so it slows as it nears the target.
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, secondRotation, Time.deltaTime * 4f);
                        }
                        else
                        {
                            rotateBaseMoveNum = 1;
                            rotateAllow = 0;
                            // Arriving from state 1 sets the direction flag to 1, so the next tap
                            // in state 2 goes on to state 3.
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


                    // With the flag at 1, state 2 turns to thirdRotation and becomes 3. With the
                    // flag at 0 (set by state 3), it turns back to firstRotation and becomes 1.
                    if (rotateBaseMoveNum == 1)
                    {
                        if (!ContainRoad(disRotate2) && !ContainRoad(moveTrigger))
                        {
                            if (rotateBase.rotation != thirdRotation)
                            {
                                rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, thirdRotation, Time.deltaTime * 4f);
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
                    }


                    if (rotateBaseMoveNum == 0)
                    {
                        if (!ContainRoad(disRotate1) && !ContainRoad(moveTrigger))
                        {
                            if (rotateBase.rotation != firstRotation)
                            {
                                rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, firstRotation, Time.deltaTime * 4f);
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

                    }
                    break;
                // State 3 returns to secondRotation and clears the flag, so the next state 2 tap
                // goes back to state 1.
                case 3:

                    if (!ContainRoad(disRotate1) && !ContainRoad(moveTrigger))
                    {
                        if (rotateBase.rotation != secondRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, secondRotation, Time.deltaTime * 4f);
                        }
                        else
                        {
                            rotateBaseMoveNum = 0;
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
                case 4:
                    // A base resting at seventhRotation is set to firstRotation, so the lerp to
                    // forthRotation starts from there.
                    if (rotateBase.rotation == seventhRotation)
                    {
                        rotateBase.rotation = firstRotation;
                    }

                    if (!ContainRoad(moveTrigger))
                    {
                        // States 4 to 7 stop when the Euler triples are within 0.5, so the match
                        // depends on how Unity reports those angles.
                        if (Vector3.Distance(rotateBase.eulerAngles, forthRotation.eulerAngles) >= 0.5)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, forthRotation, Time.deltaTime * 4f);
                        }
                        else
                        {
                            rotateBaseMoveNum = 0;
                            rotateAllow = 0;
                            rotateState = 5;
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

                case 5:
                    if (!ContainRoad(disRotate2) && !ContainRoad(moveTrigger))
                    {
                        if (Vector3.Distance(rotateBase.eulerAngles, fifthRotation.eulerAngles) >= 0.5)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, fifthRotation, Time.deltaTime * 4f);
                        }
                        else
                        {
                            rotateBaseMoveNum = 0;
                            rotateAllow = 0;
                            rotateState = 6;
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

                case 6:
                    if (!ContainRoad(moveTrigger))
                    {
                        if (Vector3.Distance(rotateBase.eulerAngles, sixthRotation.eulerAngles) >= 0.5)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, sixthRotation, Time.deltaTime * 4f);
                        }
                        else
                        {
                            rotateBaseMoveNum = 0;
                            rotateAllow = 0;
                            rotateState = 7;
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


                case 7:
                    if (!ContainRoad(moveTrigger))
                    {
                        if (Vector3.Distance(rotateBase.eulerAngles, seventhRotation.eulerAngles) >= 0.5)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, seventhRotation, Time.deltaTime * 4f);
                        }
                        else
                        {
                            rotateBaseMoveNum = 0;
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

            }
        }
    }

    /// <summary>
    /// While the player is within 5 units of changePoint, the changeCube turns toward yaw 270 and
    /// rotateAllow is held at 1. That also lets RotateBaseMove and Move's hold run. When the cube
    /// arrives, rotation is disarmed and the base enters state 4.
    /// </summary>
    void RotateChange()
    {

        if (changePoint != null && changeCube != null)
        {
            if (Vector3.Distance(player.transform.position, changePoint.position) <= 5)
            {
                // The Euler distance to (0, 270, 0) must drop below 0.5. The turn uses 8 ×
                // deltaTime, twice the base rate.
                if (Vector3.Distance(changeCube.eulerAngles, new Vector3(0, 270, 0)) >= 0.5)
                {
                    rotateAllow = 1;
                    // changePoint is only hidden; its position still counts for the distance test
                    // until it is cleared.
                    changeCube.transform.rotation = Quaternion.Lerp(changeCube.rotation, changeRotation, Time.deltaTime * 8f);
                    changePoint.gameObject.SetActive(false);

                }
                else
                {
                    rotateAllow = 0;
                    rotateState = 4;
                    // Clearing the reference ends this method and the block animation for the rest
                    // of the scene.
                    changePoint = null;
                }
            }

        }
    }

    /// <summary>
    /// Checks the ground hit from the previous frame against finalPoint, then marks the level done
    /// in the saved JSON.
    /// </summary>
    void FinalTarget()
    {
        if (hitColour.transform != null)
        {
            if (hitColour.transform == finalPoint)
            {
                // Runs every frame while the ground probe under the player hits finalPoint, so the
                // file is read and rewritten each frame the player stands there. The file is
                // Level.txt inside persistentDataPath.
                FileInfo file = new FileInfo(Application.persistentDataPath + "/Level.txt");
                panel.SetActive(true);

                // Reads the whole file as one JSON string. The reader is closed before the file is
                // opened for writing again.
                StreamReader reader = new StreamReader(Application.persistentDataPath + "/Level.txt");
                string data = reader.ReadToEnd();
                reader.Close();
                reader.Dispose();

                
                // Any field missing from the stored JSON falls back to its default.
                Level level = JsonUtility.FromJson<Level>(data);
                // Only level9 is changed; the other fields read into Level are written back as
                // they were.
                level.level9 = 1;
                string json = JsonUtility.ToJson(level);
                // CreateText replaces the file's contents with the new JSON.
                StreamWriter sw = file.CreateText();
                sw.Write(json);
                sw.Close();
                sw.Dispose();
				
            }
        }

    }
    string JsonPath()
    {
        return Application.streamingAssetsPath + "Level.json";
    }

    //雷打在上面的动画
    void PlaySanJiao()
    {
        // Shows the marker one unit above road and restarts its clip, so road must already hold
        // the new destination.
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");
    }

}
