/*
 * Runs one level: each frame it follows the player's NavMeshAgent, finds the piece the player
 * stands on with a short downward linecast, and moves or warps the agent in answer to mouse
 * clicks. The object carrying this script is the camera rig: in the free view it orbits a target
 * and drifts its yaw toward the nearest multiple of 90, and a double click locks it onto one of
 * four fixed side poses that Status picks from the current yaw. In a side view, that side's
 * colliders, off-mesh links and warp points come into play, and clicks move the player only along
 * the red (layer 10) or blue (layer 11) route it stands on; a second double click restores the
 * saved free pose. Standing on either switch cube slides three platforms, which flips moveNum1 and
 * with it the excluded NavMesh area and the routes that open. Reaching the final point shows a
 * panel and stores a completion flag in a JSON file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// Expects a MouseClick component on this same object and a player with an Animation, a
/// NavMeshAgent and child meshes named Line001 to Line003; Start fetches all of them, so it must
/// run before Update uses them.
/// </summary>
public class ZScene14 : MonoBehaviour
{
    //本体物体
    public Transform player;
    //相机节点
    public Transform playerCamera;
    //父节点下挂载所有触发器
    public Transform AllTrigerFather;
    //父节点下存放所有OffMeshLinkTF
    public Transform AllOffMeshLinkFather;
    //旋转物体父节点
    public Transform rotateBase;
    //旋转物体把手
    public Transform rotatehandle;
    //NavMeshAgent组件
    NavMeshAgent agent;
    //场景切换变量
    string sceneNum = "freedom";
    /// <summary>
    /// Gives double-click detection and the stime counter; Update zeroes stime after a double
    /// click, and Move sends the agent only while stime reads 50.
    /// </summary>
    MouseClick click;
    //存储本体位置
    Vector3 position;
    //存储场景朝向
    Vector3 angle;
    //自由场景状态下显示
    public Transform[] emptyCube;
    //正面场景奥秘图案
    public Transform[] allFrontRedRood;
    public Transform[] allFrontBlueRood;
    //由正面跳回八变量
    public Transform[] frontRedOffMeshLink1M1;
    /// <summary>
    /// Arrays on each side follow one pattern: a Road array lists ground pieces the player may
    /// stand on, the matching Ray array lists pieces the click ray must hit to walk there, and
    /// OffMeshLink arrays list links opened only while standing on that road, some only for one
    /// moveNum1 value.
    /// </summary>
    public Transform[] frontBlueOffMeshLink1;
    public Transform[] frontRedRay1;
    public Transform[] frontRedRoad1;
    public Transform[] frontRedRay2;
    public Transform[] frontRedRoad2;
    public Transform[] frontBlueRay1;
    public Transform[] frontBlueRoad1;
    public Transform[] frontCloseObject;
    //以下为重复点
    public Transform[] frontRepeatPoint;
    //背面场景奥秘图案
    public Transform[] allBackBlueRoad;
    public Transform[] allBackRedRoad;
    public Transform[] backRedRay1;
    public Transform[] backRedRoad1;
    public Transform[] backRedRay2;
    public Transform[] backRedRoad2;
    public Transform[] backCloseObject;
    //以下为重复点
    //蓝点
    public Transform[] backRepeatPoint1;
    //紫点
    public Transform[] backSpecialPoint;
    //自然界假窗户及猫爬架
    public Transform[] backSpecial1;
    //右边场景图案
    public Transform[] allRightRedRood;
    public Transform[] allRightBlueRood;
    //红图标
    public Transform[] rightRedOffMeshLink1M0;
    public Transform[] rightBlueOffMeshLink1M0;
    public Transform[] rightBlueOffMeshLink2M0;
    public Transform[] rightBlueOffMeshLink3M1;
    public Transform[] rightBlueOffMeshLink4M1;
    public Transform[] rightRedRay1;
    public Transform[] rightRedRoad1;
    public Transform[] rightRedRay2;
    public Transform[] rightRedRoad2;
    public Transform[] rightBlueRay1;
    public Transform[] rightBlueRoad1;
    public Transform[] rightBlueRay2;
    public Transform[] rightBlueRoad2;
    public Transform[] rightBlueRay3;
    public Transform[] rightBlueRoad3;
    public Transform[] rightBlueRay4;
    public Transform[] rightBlueRoad4;
    public Transform[] rightBlueRay5;
    public Transform[] rightBlueRoad5;
    public Transform[] rightBlueRay6;
    public Transform[] rightBlueRoad6;
    public Transform[] rightCloseObject;
    /// <summary>
    /// Repeat-point arrays are read by RepeatPoint: element 0 is the warp destination and elements
    /// 1 and 2 are the pieces that trigger the warp.
    /// </summary>
    public Transform[] rightRepeatPoint1;
    //左边场景图案
    public Transform[] allLeftRedRood;
    public Transform[] allLeftBlueRood;
    public Transform[] leftRedOffMeshlink1M1;
    public Transform[] leftBlueOffMeshlink1M1;
    public Transform[] leftRedRay1;
    public Transform[] leftRedRoad1;
    public Transform[] leftBlueRay1;
    public Transform[] leftBlueRoad1;
    public Transform[] leftBlueRay2;
    public Transform[] leftBlueRoad2;
    public Transform[] leftCloseObject;
    //以下为重复点
    public Transform[] leftRepeatPoint1;
    //特殊触发点
    public Transform[] leftSpecial1;
    //已触发旋转后触发
    public Transform[] disRotate1;//270
    /// <summary>
    /// RotateBaseMove stops the turn out of a rotateState while the player stands on that state's
    /// blocking array or on rotateTrigger.
    /// </summary>
    public Transform[] disRotate2;//0
    public Transform[] disRotate3;//90
    public Transform[] disRotate4;//180
    //可触发旋转且起始位置为第一现实点时触发
    public Transform[] rotateTrigger;
    //定义层级
    int navLayer;
    /// <summary>
    /// Played by RotateBaseMove when a turn is blocked; animPlayAllow must be 1 for the clip to
    /// play and is cleared right after.
    /// </summary>
    Animation handleAnim;
    Animation rotatePointAnim;
    int animPlayAllow;
    //场景旋转控制
    int rotateState = 1;
    //生成帧数
    int time = 50;
    //计数
    int rotateAllow = 0;
    //定义层
    int frontLayer = 8;
    int backLayer = 16;
    int rightLayer = 32;
    int leftLayer = 64;
    int together = 128;
    int empty = 256;
    /// <summary>
    /// These are NavMesh area bits for agent.areaMask, not physics layers: allLayer is 505, meaning
    /// areas 0 and 3 to 8. Update rebuilds the mask from it each frame, subtracts back (16) or
    /// front (8) by moveNum1, and free view also subtracts empty (256); e.g. moveNum1 0 in free
    /// view gives 505 - 16 - 256 = 233.
    /// </summary>
    int allLayer = 0b_0001_1111_1001;
    //射线
    RaycastHit firstHitPosition;
    Transform hitPostionTf;
    //长按时间
    int MouseDownTime;
    //地面射线
    RaycastHit hitColour;
    RaycastHit hitHandle;
    //控制重复点
    int repeatPointCount = 0;
    //相机换视角
    MeshRenderer[] renderer = new MeshRenderer[5];
    /// <summary>
    /// Update places the light on the rig each frame and tilts it 15 degrees further down than the
    /// rig.
    /// </summary>
    public Transform light;
    /// <summary>
    /// Pivot that camerarotate orbits around.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Degrees per frame that camerarotate turns the yaw toward the nearest multiple of 90 when no
    /// touch drag is under way.
    /// </summary>
    public float rotateSpeed;
    //旋转射线
    RaycastHit hitRood;
    //射线点位置
    RaycastHit hitPosition;
    //射线
    Ray ray;
    //Navmesh路径查询
    NavMeshPath path;
    /// <summary>
    /// Position of the last clicked object's transform (its centre, not the hit point); kept
    /// between frames and read by Move and PlaySanJiao.
    /// </summary>
    Vector3 road;
    //定义方向
    Vector3 frontAngle = new Vector3(0, 180, 0);
    /// <summary>
    /// Each side pose sits 100 units from the origin on one axis with a yaw that faces the origin:
    /// front at +z with yaw 180, back at -z with yaw 0, left at +x with yaw 270, right at -x with
    /// yaw 90.
    /// </summary>
    Vector3 frontPosition = new Vector3(0, 0, 100);
    Vector3 backAngle = new Vector3(0, 0, 0);
    /// <summary>
    /// Same facing as backAngle; used when the yaw lies in [315, 360) so MoveTowards on the Euler
    /// vector climbs to 360 instead of sweeping back through 180 to reach 0.
    /// </summary>
    Vector3 backAngle2 = new Vector3(0, 360, 0);
    Vector3 backPosition = new Vector3(0, 0, -100);
    Vector3 leftAngle = new Vector3(0, 270, 0);
    Vector3 leftPosition = new Vector3(100, 0, 0);
    Vector3 rightAngle = new Vector3(0, 90, 0);
    Vector3 rightPosition = new Vector3(-100, 0, 0);
    Vector3 topAngle = new Vector3(90, 0, 0);
    Vector3 topPosition = new Vector3(0, 50, 0);
    /// <summary>
    /// Units per second for the move to a side pose; screenSpeed1 caps how far the Euler-angle
    /// vector moves per second on the same trip.
    /// </summary>
    float screenSpeed = 200;
    float screenSpeed1 = 75;
    //定义颜色
    Color white = new Color(212 / 255.0f, 191 / 255.0f, 164 / 255.0f);
    /// <summary>
    /// Transparent variants keep the same RGB with alpha 0.5; ChangeColour and ChangeWhite assign
    /// these to the player's three line meshes.
    /// </summary>
    Color whiteTransparent = new Color(212 / 255.0f, 191 / 255.0f, 164 / 255.0f, 0.5f);
    Color red = new Color(229 / 255.0f, 135 / 255.0f, 128 / 255.0f);
    Color redTransparent = new Color(229 / 255.0f, 135 / 255.0f, 128 / 255.0f, 0.5f);
    Color blue = new Color(26 / 255.0f, 119 / 255.0f, 149 / 255.0f);
    Color blueTransparent = new Color(26 / 255.0f, 119 / 255.0f, 149 / 255.0f, 0.5f);
    //旋转物体变量
    Quaternion firstRotation = Quaternion.Euler(0, 90, 0);
    /// <summary>
    /// Successive 90-degree steps about x at a fixed yaw of 90; toolRotation at 360 is the same
    /// orientation as firstRotation and is the target of step 4.
    /// </summary>
    Quaternion secondRotation = Quaternion.Euler(90, 90, 0);
    Quaternion thirdRotation = Quaternion.Euler(180, 90, 0);
    Quaternion forthRotation = Quaternion.Euler(270, 90, 0);
    Quaternion toolRotation = Quaternion.Euler(360, 90, 0);
    //用于射线碰撞
    RaycastHit hitPlayer;
    /// <summary>
    /// Player animation; Update replays its clip every frame.
    /// </summary>
    Animation anim;
    //是否可以移动通过变量
    int layerNum;
    //相机相关
    public Transform mainCamera;
    //底层随机移动
    public Transform changeCube1;
    /// <summary>
    /// Ground pieces that MoveDown watches: standing on changeCube1 lowers the three platforms,
    /// standing on changeCube2 raises them.
    /// </summary>
    public Transform changeCube2;
    public Transform moveBase1;
    public Transform moveBase2;
    public Transform moveBase3;
    /// <summary>
    /// Platform state, 0 at start; MoveDown sets it once the platforms arrive, Update uses it to
    /// exclude the back or front NavMesh area, and the side views use it to decide which routes
    /// open.
    /// </summary>
    int moveNum1 = 0;
    //最终点
    public Transform finalPoint;
    /// <summary>
    /// Activated by FinalTarget when the player reaches finalPoint.
    /// </summary>
    public GameObject panel;
    //三角标
    public GameObject sanjiao;
    Animation sanjiaoAnim;
    // Start is called before the first frame update
    void Start()
    {
        //获取材质
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        // Only slots 0 to 2 of the five-slot renderer array are filled; ChangeColour and
        // ChangeWhite touch just those three.
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();
        anim = player.GetComponent<Animation>();
        layerNum = 0;
        navLayer = 1;
        sceneNum = "freedom";
        click = GetComponent<MouseClick>();
        agent = player.GetComponent<NavMeshAgent>();
        // One path object is reused by every CalculatePath call in Move.
        path = new NavMeshPath();
        sanjiaoAnim = sanjiao.GetComponent<Animation>();
    }
    // Update is called once per frame
    void Update()
    {
        // FinalTarget and MoveDown see hitColour from the previous frame, because the downward
        // linecast runs later in this method.
        FinalTarget();
        print(sceneNum);
        click.AllowMove();
        MoveDown();
        OpenTrigger(emptyCube);
        // Rebuilt from the full mask every frame so each subtraction below removes a bit that is
        // still set; the free-view case subtracts empty afterwards.
        navLayer = allLayer; //空气墙
        if (moveNum1 == 0)
        {
            navLayer -= backLayer;
        }
        if (moveNum1 == 1)
        {
            navLayer -= frontLayer;
        }
        agent.areaMask = navLayer;
        anim.Play("菱形");
        // Casts from 1 to 10 units below the player against all layers to find the piece it stands
        // on; ContainRoad, RepeatPoint, MoveDown, FinalTarget and ChangeColour all test this hit,
        // and its transform is null when nothing is there.
        Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour, -1);
        // The player camera copies this rig's pose every frame, so moving the rig is how every
        // view change is shown.
        playerCamera.position = this.transform.position;
        playerCamera.eulerAngles = this.transform.eulerAngles;
        light.transform.position = this.transform.position;
        light.eulerAngles = new Vector3(this.transform.eulerAngles.x + 15, this.transform.eulerAngles.y, 0);
        if (Input.GetMouseButton(0))
        {
            // Counts frames while the button is held; Move ignores a release after more than 35
            // frames and zeroes the count instead.
            MouseDownTime++;
        }
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownTime = 0;

        }
        if (Input.GetMouseButtonUp(0))
        {
            // Rays are cast only on the release frame, so hitPosition keeps the last clicked
            // object until the next release and later frames still compare against it.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000, -1);
            Physics.Raycast(ray, out hitHandle, 1000, 0b_0000_0000_0010);
        }
        // time starts at 50 and falls by one per frame until 0; OffMeshLinkTp acts only at 0 and
        // then sets it to 10.
        if (time != 0)
        {
            time--;
        }
        // A double click toggles between free view and a side view, but not while the player
        // stands on an emptyCube piece.
        if (click.DoubleClick() && ContainRoad(emptyCube) == false)
        {
            click.stime = 0;
            // Switching the agent off and on drops its current path before it is sent to the
            // centre of the piece under it, so the player settles where it stands.
            if (hitColour.transform != null)
            {
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(hitColour.transform.position);
            }
            if (sceneNum == "freedom")
            {
                // Zeroed so the side's RepeatPoint runs once after the rig reaches the new pose.
                repeatPointCount = 0;
                // Mask 256 renders only layer 8 while the side is chosen and shown.
                playerCamera.GetComponent<Camera>().cullingMask = 256;
                // Saved so the next double click can put the rig back in this exact free pose.
                position = this.transform.position;
                angle = this.transform.eulerAngles;
                CloseAllTrigger(AllTrigerFather);
                // Status chooses the face from the current yaw. If the pitch is outside its range,
                // sceneNum stays "freedom".
                Status();
                // A pitch that picks no side keeps the free view: every layer, and the triggers on.
                if (sceneNum == "freedom")
                {
                    playerCamera.GetComponent<Camera>().cullingMask = -1;
                    OpenAllTrigger(AllTrigerFather);
                }
            }
            else
            {
                // Leaving a side view: render every layer again, re-enable the triggers and
                // restore the saved pose.
                playerCamera.GetComponent<Camera>().cullingMask = -1;
                sceneNum = "freedom";
                OpenAllTrigger(AllTrigerFather);
                this.transform.position = position;
                this.transform.eulerAngles = angle;
            }

        }
        switch (sceneNum)
        {
            //场景测试
            //若视角朝向对应场景则搜索该场景内容并显示相关场景
            case "freedom":
                // Drops the empty area from this frame's mask, and every off-mesh link is
                // deactivated, so links opened in a side view cannot be crossed in free view.
                navLayer -= empty;
                agent.areaMask = navLayer;
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                ChangeColour();
                camerarotate();
                // -1 tells Move to accept a click onto any reachable object rather than only one
                // route layer.
                Move(-1);
                break;
            case "front":
                // This side's colliders switch on at once, but the route logic below waits until
                // the rig has reached the exact pose.
                OpenTrigger(allFrontRedRood);
                OpenTrigger(allFrontBlueRood);
                if (this.transform.eulerAngles != frontAngle || this.transform.position != frontPosition)
                {
                    // A pitch above 180 is a small upward tilt stored wrapped, e.g. 350 for -10;
                    // setting it to 1 lets MoveTowards drop to 0 directly instead of travelling
                    // back through 180.
                    if (this.transform.eulerAngles.x > 180)
                    {
                        this.transform.eulerAngles = new Vector3(1, this.transform.eulerAngles.y, this.transform.eulerAngles.z);
                    }
                    // MoveTowards lands exactly on its target, so once both vectors arrive the
                    // equality test above turns true and the else branch runs from the next frame.
                    this.transform.position = Vector3.MoveTowards(this.transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    this.transform.eulerAngles = Vector3.MoveTowards(this.transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    // Runs once per entry into this side: if the player stands on a repeat
                    // trigger, it is warped to the array's first point.
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }
                    // Off both of this side's pattern sets, the player lines turn white.
                    if (ContainRoad(allFrontRedRood) == false && ContainRoad(allFrontBlueRood) == false)
                    {
                        ChangeWhite();
                    }
                    // Most route blocks follow one pattern: while the player stands on the road
                    // (and the platforms are in the required state), open the route's links, let
                    // OffMeshLinkTp finish any crossing, and on a click onto one of the Ray pieces
                    // walk there if the player's ground is on the route layer.
                    if (ContainRoad(frontRedRoad1) && moveNum1 == 1)
                    {
                        OpenOffMeshLink(frontRedOffMeshLink1M1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRay1))
                        {
                            Move(10);
                        }
                    }
                    // This route needs no platform state and opens no links; OffMeshLinkTp only
                    // finishes crossings of links that are already active.
                    if (ContainRoad(frontRedRoad2))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRay2))
                        {
                            Move(10);
                        }
                    }
                    if (ContainRoad(frontBlueRoad1))
                    {
                        OpenOffMeshLink(frontBlueOffMeshLink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontBlueRay1))
                        {
                            Move(11);
                        }
                    }
                }
                break;
            case "back":
                OpenTrigger(allBackBlueRoad);
                OpenTrigger(allBackRedRoad);
                if (this.transform.eulerAngles != backAngle || this.transform.position != backPosition)
                {
                    if (this.transform.eulerAngles.x > 180)
                    {
                        this.transform.eulerAngles = new Vector3(1, this.transform.eulerAngles.y, this.transform.eulerAngles.z);
                    }
                    // Yaw in [315, 360) heads for yaw 360, the short way round; e.g. yaw 340 turns
                    // up by 20 degrees instead of down by 340.
                    if (this.transform.eulerAngles.y >= 315 && this.transform.eulerAngles.y < 360)
                    {
                        this.transform.position = Vector3.MoveTowards(this.transform.position, backPosition, screenSpeed * Time.deltaTime);
                        this.transform.eulerAngles = Vector3.MoveTowards(this.transform.eulerAngles, backAngle2, screenSpeed1 * Time.deltaTime);
                    }
                    else
                    {
                        this.transform.position = Vector3.MoveTowards(this.transform.position, backPosition, screenSpeed * Time.deltaTime);
                        this.transform.eulerAngles = Vector3.MoveTowards(this.transform.eulerAngles, backAngle, screenSpeed1 * Time.deltaTime);
                    }
                }
                else
                {
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(backRepeatPoint1);
                        repeatPointCount = 1;
                    }
                    if (ContainRoad(allBackBlueRoad) == false && ContainRoad(allBackRedRoad) == false)
                    {
                        ChangeWhite();
                    }
                    // With the platforms in state 1, these special pieces also force white lines.
                    if (ContainRoad(backSpecialPoint) && moveNum1 == 1)
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(backSpecial1) && moveNum1 == 1)
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(backRedRoad1))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backRedRay1))
                        {
                            Move(10);
                        }
                    }
                    if (ContainRoad(backRedRoad2))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backRedRay2))
                        {
                            Move(10);
                        }
                    }
                }
                break;
            case "left":
                OpenTrigger(allLeftBlueRood);
                OpenTrigger(allLeftRedRood);
                if (this.transform.eulerAngles != leftAngle || this.transform.position != leftPosition)
                {
                    if (this.transform.eulerAngles.x > 180)
                    {
                        this.transform.eulerAngles = new Vector3(1, this.transform.eulerAngles.y, this.transform.eulerAngles.z);
                    }
                    this.transform.position = Vector3.MoveTowards(this.transform.position, leftPosition, screenSpeed * Time.deltaTime);
                    this.transform.eulerAngles = Vector3.MoveTowards(this.transform.eulerAngles, leftAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    if (ContainRoad(allLeftBlueRood) == false && ContainRoad(allLeftRedRood) == false)
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(leftSpecial1) && moveNum1 == 1)
                    {
                        ChangeWhite();
                    }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(leftRepeatPoint1);
                        repeatPointCount = 1;
                    }
                    // On this side the red link and the first blue link open only while moveNum1
                    // is 0.
                    if (ContainRoad(leftRedRoad1) && moveNum1 == 0)
                    {
                        OpenOffMeshLink(leftRedOffMeshlink1M1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftRedRay1))
                        {
                            Move(10);
                        }
                    }
                    if (ContainRoad(leftBlueRoad1) && moveNum1 == 0)
                    {
                        OpenOffMeshLink(leftBlueOffMeshlink1M1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftBlueRay1))
                        {
                            Move(11);
                        }
                    }
                    // The second blue route opens no links and calls no OffMeshLinkTp; it only
                    // answers clicks.
                    if (ContainRoad(leftBlueRoad2))
                    {
                        if (ContainColour(hitPosition, leftBlueRay2))
                        {
                            Move(11);
                        }
                    }
                }
                break;
            case "right":
                OpenTrigger(allRightBlueRood);
                OpenTrigger(allRightRedRood);
                if (this.transform.eulerAngles != rightAngle || this.transform.position != rightPosition)
                {
                    if (this.transform.eulerAngles.x > 180)
                    {
                        this.transform.eulerAngles = new Vector3(1, this.transform.eulerAngles.y, this.transform.eulerAngles.z);
                    }
                    this.transform.position = Vector3.MoveTowards(this.transform.position, rightPosition, screenSpeed * Time.deltaTime);
                    this.transform.eulerAngles = Vector3.MoveTowards(this.transform.eulerAngles, rightAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    if (ContainRoad(allRightBlueRood) == false && ContainRoad(allRightRedRood) == false)
                    {
                        ChangeWhite();
                    }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(rightRepeatPoint1);
                        repeatPointCount = 1;
                    }
                    // This side has two red and six blue routes: red 1 and blue 1 and 2 need
                    // moveNum1 0, blue 3, 4 and 6 need 1, and red 2 and blue 5 work in either
                    // state.
                    if (ContainRoad(rightRedRoad1) && moveNum1 == 0)
                    {
                        OpenOffMeshLink(rightRedOffMeshLink1M0);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightRedRay1))
                        {
                            Move(10);
                        }
                    }
                    if (ContainRoad(rightRedRoad2))
                    {
                        if (ContainColour(hitPosition, rightRedRay2))
                        {
                            Move(10);
                        }
                    }
                    if (ContainRoad(rightBlueRoad1) && moveNum1 == 0)
                    {
                        OpenOffMeshLink(rightBlueOffMeshLink1M0);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightBlueRay1))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(rightBlueRoad2) && moveNum1 == 0)
                    {
                        OpenOffMeshLink(rightBlueOffMeshLink2M0);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightBlueRay2))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(rightBlueRoad3) && moveNum1 == 1)
                    {
                        OpenOffMeshLink(rightBlueOffMeshLink3M1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightBlueRay3))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(rightBlueRoad4) && moveNum1 == 1)
                    {
                        OpenOffMeshLink(rightBlueOffMeshLink4M1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightBlueRay4))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(rightBlueRoad5))
                    {
                        if (ContainColour(hitPosition, rightBlueRay5))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(rightBlueRoad6) && moveNum1 == 1)
                    {
                        if (ContainColour(hitPosition, rightBlueRay6))
                        {
                            Move(11);
                        }
                    }
                }
                break;
            case "top":
                break;
        }
    }
    void MoveDown()
    {
        print(moveNum1);
        // Each frame the player stands on changeCube1, all three platforms step 1 unit toward the
        // lower positions, so a full trip takes 40 frames for moveBase2 and 30 for the others;
        // moveNum1 becomes 1 only when all are within 0.1, and stepping off midway leaves them
        // where they stopped.
        if (hitColour.transform != null && hitColour.transform == changeCube1)
        {
            if (Vector3.Distance(moveBase1.position, new Vector3(41, 5, 11)) >= 0.1f || Vector3.Distance(moveBase2.position, new Vector3(-9, -5, -9)) >= 0.1f || Vector3.Distance(moveBase3.position, new Vector3(41, -25, -29)) >= 0.1f)
            {
                print(123);
                moveBase1.position = Vector3.MoveTowards(moveBase1.position, new Vector3(41, 5, 11), 1);
                moveBase2.position = Vector3.MoveTowards(moveBase2.position, new Vector3(-9, -5, -9), 1);
                moveBase3.position = Vector3.MoveTowards(moveBase3.position, new Vector3(41, -25, -29), 1);
            }
            else
            {
                moveNum1 = 1;
            }
        }
        // changeCube2 runs the same steps toward the upper positions and sets moveNum1 back to 0
        // on arrival.
        if (hitColour.transform != null && hitColour.transform == changeCube2)
        {
            if (Vector3.Distance(moveBase1.position, new Vector3(41, 35, 11)) >= 0.1f || Vector3.Distance(moveBase2.position, new Vector3(-9, 35, -9)) >= 0.1f || Vector3.Distance(moveBase3.position, new Vector3(41, 5, -29)) >= 0.1f)
            {
                moveBase1.position = Vector3.MoveTowards(moveBase1.position, new Vector3(41, 35, 11), 1);
                moveBase2.position = Vector3.MoveTowards(moveBase2.position, new Vector3(-9, 35, -9), 1);
                moveBase3.position = Vector3.MoveTowards(moveBase3.position, new Vector3(41, 5, -29), 1);
            }
            else
            {
                moveNum1 = 0;
            }
        }
    }
    void FinalTarget()
    {
        // Runs every frame the player stands on finalPoint, so the panel is shown and the file
        // rewritten on each of those frames.
        if (hitColour.transform != null && hitColour.transform == finalPoint)
        {
            //filepath为path的变量名
            string filePath = Application.persistentDataPath + "/Level.txt";
            FileInfo fileInfo = new FileInfo(filePath);
            panel.SetActive(true);
            // Reads the whole saved JSON, parses it into Level with JsonUtility, sets level16 to 1
            // and writes it back; CreateText replaces the file's previous contents.
            StreamReader reader = new StreamReader(Application.persistentDataPath + "/Level.txt");
            //字符串
            string readjson = reader.ReadToEnd();
            reader.Close();
            reader.Dispose();
            Level level = JsonUtility.FromJson<Level>(readjson);
            level.level16 = 1;
            string json = JsonUtility.ToJson(level);
            StreamWriter writer = fileInfo.CreateText();
            writer.Write(json);
            writer.Close();
            writer.Dispose();
        }
    }
    /// <summary>
    /// Builds a path under the streaming-assets folder; FinalTarget reads and writes its file under
    /// persistentDataPath instead.
    /// </summary>
    string JsonPath()
    {
        return Application.streamingAssetsPath + "Level.json";
    }
    /// <summary>
    /// 判断射线碰撞物体是否包含在物体数组里
    /// </summary>
    /// <param name="tf"></param>
    bool ContainRoad(Transform[] tf)
    {
        // Tests the piece under the player (hitColour), not any click; returns false for a null
        // array or when nothing is under the player.
        if (tf != null)
        {
            foreach (Transform t in tf)
            {
                if (hitColour.transform != null)
                {
                    if (hitColour.transform == t)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Same membership test, but for a hit the caller passes in, which is always the last click in
    /// Update.
    /// </summary>
    bool ContainColour(RaycastHit hit, Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform t in tf)
            {
                if (hit.transform == t)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 场景打开关闭的触发器开关
    /// </summary>
    /// <param name="tf"></param>
    void OpenTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform t in tf)
            {
                // Each entry is expected to carry a Collider component.
                t.GetComponent<Collider>().enabled = true;
            }
        }
    }
    void CloseTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform t in tf)
            {
                t.GetComponent<Collider>().enabled = false;
            }
        }
    }
    void OpenAllTrigger(Transform tf)
    {
        // Visits only the direct children of the given parent, skipping any child without a
        // Collider.
        for (int i = 0; i < tf.childCount; i++)
        {
            if (tf.GetChild(i).GetComponent<Collider>() != null)
            {
                tf.GetChild(i).GetComponent<Collider>().enabled = true;
            }
        }
    }
    void CloseAllTrigger(Transform tf)
    {
        for (int i = 0; i < tf.childCount; i++)
        {
            if (tf.GetChild(i).GetComponent<Collider>() != null)
            {
                tf.GetChild(i).GetComponent<Collider>().enabled = false;
            }
        }
    }
    /// <summary>
    /// OffMeshLink打开关闭
    /// </summary>
    /// <param name="offMeshLinkTF"></param>
    void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        // Setting activated lets the agent plan across the link; OffMeshLinkTp then completes the
        // crossing.
        if (offMeshLinkTF != null)
        {
            foreach (Transform t in offMeshLinkTF)
            {
                t.GetComponent<OffMeshLink>().activated = true;
            }
        }
    }
    void CloseOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform t in offMeshLinkTF)
            {
                t.GetComponent<OffMeshLink>().activated = false;
            }
        }
    }
    void CloseAllOffMeshLink(Transform tf)
    {
        // GetComponentsInChildren covers the parent and all its active descendants, unlike the
        // trigger helpers that look only at direct children.
        OffMeshLink[] links = tf.GetComponentsInChildren<OffMeshLink>();
        foreach (OffMeshLink link in links)
        {

            link.activated = false;

        }
    }
    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="layerMaskNum"></param>
    void Move(int layerMaskNum)
    {
        // road changes only when the last click hit an object; otherwise the previous value stays.
        if (hitPosition.transform != null)
        {
            road = hitPosition.transform.position;
        }
        if (layerMaskNum != -1)
        {
            // Route mode: the ground 2 to 10 units below the player must be on the given physics
            // layer (10 or 11 in the callers), this must be the release frame, and a complete path
            // to road must exist.
            if (Physics.Linecast(player.transform.position - 2 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitRood, -1))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    if (hitRood.transform.gameObject.layer == layerMaskNum)
                    {
                        if (agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
                        {
                            // A press of 35 frames or fewer with stime at 50 places the marker and
                            // sets the destination; e.g. a 20-frame click moves, a 40-frame hold
                            // only resets the count.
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
        // Free mode skips the ground-layer test but refuses while the player stands on an
        // emptyCube piece.
        if (layerMaskNum == -1)
        {
            if (hitPosition.transform != null)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    if (agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete && ContainRoad(emptyCube) == false)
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
    /// <summary>
    /// 不同OffMeshLink的不同传送
    /// </summary>
    void OffMeshLinkTp()
    {
        // Within 5.5 units of either end of the current link, the agent is moved to the link's end
        // at once; time then holds off another jump for 10 frames, and nothing happens in free
        // view.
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
    /// 重复点（根据OffMeshLink的不同转换的传送）
    /// </summary>
    /// <param name="tf"></param>
    void RepeatPoint(Transform[] tf)
    {
        // Element 0 is the destination, warped to 4 units above it; with two entries only element
        // 1 triggers the warp, with three or more elements 1 and 2 do, and later entries are never
        // read.
        if (tf != null && tf.Length != 0)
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
    void ChangeColour()
    {
        // If the line from the main camera to this rig is clear or hits something off layer 8, all
        // three line meshes fade to alpha 0.2 while keeping their RGB.
        if (!Physics.Linecast(mainCamera.position, this.transform.position, out hitPlayer, -1) || hitPlayer.transform.gameObject.layer != 8)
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
    void ChangeWhite()
    {
        // Used in side views when the player is off that side's routes.
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }
    void RotateBaseMove()
    {
        // A four-state turn of rotateBase about x in 90-degree steps, active only while
        // rotateAllow is 1: each state eases toward its target with Lerp at 4 times deltaTime, and
        // once Quaternion equality (which is approximate) holds, it clears rotateAllow and moves
        // to the next state, wrapping 4 back to 1.
        if (rotateAllow == 1)
        {
            switch (rotateState)
            {
                case 1:
                    // Standing on the blocking pieces or on rotateTrigger halts the turn and, if
                    // animPlayAllow is 1, plays the handle clip once and clears both flags.
                    if (ContainRoad(disRotate1) == false && ContainRoad(rotateTrigger) == false)
                    {
                        // toolRotation and firstRotation are the same orientation, so the base
                        // left by step 4 is swapped to firstRotation before it eases toward
                        // secondRotation.
                        if (rotateBase.rotation == toolRotation)
                        {
                            rotateBase.rotation = firstRotation;
                        }
                        if (rotateBase.rotation != secondRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, secondRotation, Time.deltaTime * 4);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 2;
                        }
                    }
                    else if (animPlayAllow == 1)
                    {
                        handleAnim.Play("旋转把手");
                        rotateAllow = 0;
                        animPlayAllow = 0;

                    }
                    break;
                case 2:
                    if (ContainRoad(disRotate2) == false && ContainRoad(rotateTrigger) == false)
                    {
                        if (rotateBase.rotation != thirdRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, thirdRotation, Time.deltaTime * 4);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 3;
                        }
                    }
                    else if (animPlayAllow == 1)
                    {
                        handleAnim.Play("旋转把手");
                        rotateAllow = 0;
                        animPlayAllow = 0;

                    }
                    break;
                case 3:
                    if (ContainRoad(disRotate3) == false && ContainRoad(rotateTrigger) == false)
                    {
                        if (rotateBase.rotation != forthRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, forthRotation, Time.deltaTime * 4);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 4;
                        }
                    }
                    else if (animPlayAllow == 1)
                    {
                        handleAnim.Play("旋转把手");
                        rotateAllow = 0;
                        animPlayAllow = 0;

                    }
                    break;
                case 4:
                    if (ContainRoad(disRotate1) == false && ContainRoad(rotateTrigger) == false)
                    {
                        if (rotateBase.rotation != toolRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, toolRotation, Time.deltaTime * 4);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 1;
                        }
                    }
                    else if (animPlayAllow == 1)
                    {
                        handleAnim.Play("旋转把手");
                        rotateAllow = 0;
                        animPlayAllow = 0;

                    }
                    break;
            }
        }
    }
    void PlaySanJiao()
    {
        // Shows the marker 1 unit above road, so road must already hold the destination when this
        // is called.
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");
    }
    /// <summary>
    /// 相机朝向判断
    /// </summary>
    void Status()
    {
        // Only a pitch of 75 or less, or above 180 (tilted up, stored wrapped), selects a side;
        // 90-degree yaw sectors centred on 0, 90, 180 and 270 map to back, right, front and left,
        // e.g. yaw 200 gives front and yaw 350 gives back.
        if (this.transform.eulerAngles.x <= 75 || this.transform.eulerAngles.x > 180)
        {
            if (this.transform.eulerAngles.y < 225 && this.transform.eulerAngles.y >= 135)
            {
                sceneNum = "front";
            }
            if (this.transform.eulerAngles.y < 315 && this.transform.eulerAngles.y >= 225)
            {
                sceneNum = "left";
            }
            if ((this.transform.eulerAngles.y < 45 && this.transform.eulerAngles.y >= 0) || (this.transform.eulerAngles.y >= 315 && this.transform.eulerAngles.y < 360))
            {
                sceneNum = "back";
            }
            if (this.transform.eulerAngles.y < 135 && this.transform.eulerAngles.y >= 45)
            {
                sceneNum = "right";
            }
        }
    }
    void camerarotate()
    {
        // A one-finger drag orbits the rig around target: horizontal motion turns about world up,
        // and vertical motion tilts about the rig's right axis within limits.
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved) //手机端触控
        {
            float MouseX = Input.GetAxis("Mouse X");
            float MouseY = -Input.GetAxis("Mouse Y");
            transform.RotateAround(target.transform.position, Vector3.up, MouseX * 2.5f);
            // Pitch 0 to 75 tilts either way; above 75 only a negative MouseY is applied, and at
            // 300 or more only a zero or positive one, so outside the band only drags back toward
            // it take effect.
            if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
            {
                transform.RotateAround(target.transform.position, transform.right, MouseY * 2.5f);
            }
            else if (transform.eulerAngles.x > 75 && MouseY < 0 && transform.eulerAngles.x <= 90)
            {
                transform.RotateAround(target.transform.position, transform.right, MouseY * 2.5f);
            }
            else if (transform.eulerAngles.x >= 300 && MouseY >= 0)
            {
                transform.RotateAround(target.transform.position, transform.right, MouseY * 2.5f);

            }
        }
        else if (this.transform.eulerAngles.x <= 75 || this.transform.eulerAngles.x > 180) //电脑端旋转
        {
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
