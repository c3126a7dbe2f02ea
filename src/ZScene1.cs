/*
 * Runs a Unity level in which a NavMeshAgent player walks to tapped ground tiles while the camera
 * rig this script sits on either orbits freely or locks onto one of four fixed side views picked
 * by double-click. Each frame Update casts down from the player to find the tile under it
 * (hitColour) and, on mouse release, casts from the main camera to find the clicked object
 * (hitPosition); most helpers read these two shared hits. The sceneNum string selects the mode.
 * Free view orbits and snaps the yaw, turns every off-mesh link off and allows moves to any
 * reachable click. A side view tweens the rig into a fixed pose, narrows the agent's area mask,
 * opens that side's links on its red tiles and moves only from layer-10 tiles. Standing on
 * finalPoint shows the panel and sets level3 to 1 in Level.txt.
 */
using UnityEngine;
using UnityEngine.AI;
using System.IO;

/// <summary>
/// Needs a MouseClick component on the same GameObject; this object's transform is the camera rig
/// that playerCamera and light copy every frame.
/// </summary>
public class ZScene1 : MonoBehaviour
{
    //主角
    public Transform player;                                                                         //声明主角Player，将使用它的位置信息
    public Transform playerCamera;                                                                   //声明主角Player的相机
    /// <summary>
    /// Every Collider under it, the parent's own included, is switched off by a double-click from
    /// free view and switched back on if the view stays free or when a later double-click returns
    /// to it.
    /// </summary>
    public Transform AllTrigerFather;                                                                //父物体-下属（trigger地面）
    /// <summary>
    /// In free view every OffMeshLink under it is deactivated each frame; a side view re-activates
    /// only the links in its own array.
    /// </summary>
    public Transform AllOffMeshLinkFather;                                                           //父物体-下属（OffMeshLink）
    
    //主角 内参
    private MeshRenderer[] renderer = new MeshRenderer[5];                                           //col箭头渲染器
    /// <summary>
    /// Each translucent colour keeps the RGB of its opaque pair and only drops alpha to 0.5.
    /// </summary>
    private Color white = new Color(212f / 255f, 191f / 255f, 164f / 255f, 1);                      //白颜色
    private Color whiteTransparent = new Color(212f / 255f, 191f / 255f, 164f / 255f, 0.5f);         //半透明白颜色
    private Color red = new Color(229f / 255f, 135f / 255f, 128f / 255f, 1);                        //红颜色
    private Color redTransparent = new Color(229f / 255f, 135f / 255f, 128f / 255f, 0.5f);           //半透明红颜色
    private Color test = new Color(229f / 255f, 112f / 255f, 128f / 255f, 1);

    private Animation playerAnim;                                                                               //主角动画
    /// <summary>
    /// Counted in frames: Update lowers it by one per frame down to 0, and OffMeshLinkTp acts only
    /// at 0 and then sets it to 10, so the first link completion waits at least 50 frames.
    /// </summary>
    private int time = 50;                                                                                      //trigger - OffMeshLink数值定时 
    private NavMeshAgent agent;                                                                                 //导航组件  
    private string sceneNum;                                                                                    //场景编号
    private MouseClick click;                                                                                   //鼠标点击
    /// <summary>
    /// Units per second for the Vector3.MoveTowards position tween into a side view.
    /// </summary>
    private float screenSpeed = 150;                                                                            //挪动速度
    /// <summary>
    /// Degrees per second, applied as the distance between Euler-angle vectors in the same tween;
    /// for example, a pure 90-degree yaw change takes 90 / 50 = 1.8 seconds.
    /// </summary>
    private float screenSpeed1 = 50f;                                                                            //旋转速度
    /// <summary>
    /// position and angle hold the free-view pose saved by the double-click that enters a side
    /// view, and are restored by the double-click that leaves it.
    /// </summary>
    private Vector3 position;                                                                                   //位置
    private Vector3 angle;                                                                                      //角度
    /// <summary>
    /// Each side pose sits 50 units out and 15 up, facing the origin. Update tests the rig against
    /// these poses for exact equality, which MoveTowards reaches because it returns the target once
    /// the target is within one step.
    /// </summary>
    private Vector3 frontAngle = new Vector3(0, 180, 0);                                                                    //观察“前场景”角度1
    private Vector3 frontPosition = new Vector3(0, 15, 50);                                                                 //观察“前场景”位置1
    private Vector3 backAngle = new Vector3(0, 0, 0);                                                                       //观察“后场景”角度1
    /// <summary>
    /// Used instead of backAngle when the yaw starts in [315, 360), so MoveTowards climbs a short
    /// way to 360 rather than sweeping down through 180 to 0.
    /// </summary>
    private Vector3 backAngle2 = new Vector3(0, 360, 0);                                                                    //观察“后场景”角度2
    private Vector3 backPosition = new Vector3(0, 15, -50);                                                                 //观察“后场景”位置1
    private Vector3 leftAngle = new Vector3(0, 270, 0);                                                                     //观察“左场景”角度1
    private Vector3 leftPosition = new Vector3(50, 15, 0);                                                                  //观察“左场景”位置1
    private Vector3 rightAngle = new Vector3(0, 90, 0);                                                                     //观察“右场景”角度1
    private Vector3 rightPosition = new Vector3(-50, 15, 0);                                                                //观察“右场景”位置1
    private Vector3 topAngle = new Vector3(90, 0, 0);                                                                       //观察“顶部场景”角度1
    private Vector3 topPosition = new Vector3(0, 35, 0);                                                                    //观察“顶部场景”位置1

    /// <summary>
    /// For each side, Update enables the colliders in allXRedRoad and checks whether the player is
    /// off every tile in it. XRedRoad decides when links open, XRedRay is matched against the last
    /// click, and XRepeatPoint feeds RepeatPoint.
    /// </summary>
    public Transform[] allFrontRedRoad;                                                           //“前场景”-红色路线
    public Transform[] frontOffMeshlink;                                                          //“前场景”-OffMeshlink
    public Transform[] frontRedRay;                                                               //“前场景”-红色射线检测
    public Transform[] frontRedRoad;                                                              //“前场景”-红色位置
    public Transform[] frontCloseObject;                                                          //“前场景”-当进入该场景时，需要关闭打开的物体
    public Transform[] frontRepeatPoint;                                                          //“前场景”-重复点

    public Transform[] allBackRedRoad;                                                            //“后场景”-红色路线
    public Transform[] backOffMeshlink;                                                           //“后场景”-OffMeshlink
    public Transform[] backRedRay;                                                                //“后场景”-红色射线检测
    public Transform[] backRedRoad;                                                               //“后场景”-红色位置
    public Transform[] backCloseObject;                                                           //“后场景”-当进入该场景时，需要关闭打开的物体
    public Transform[] backRepeatPoint;                                                           //“后场景”-重复点
    
    public Transform[] allRightRedRoad;                                                           //“右场景”-红色路线
    public Transform[] rightOffMeshlink;                                                          //“右场景”-OffMeshlink
    public Transform[] rightRedRay;                                                               //“右场景”-红色射线检测
    public Transform[] rightRedRoad;                                                              //“右场景”-红色位置
    public Transform[] rightCloseObject;                                                          //“右场景”-当进入该场景时，需要关闭打开的物体
    public Transform[] rightRepeatPoint;                                                          //“右场景”-重复点

    public Transform[] allLeftRedRoad;                                                            //“左场景”-红色路线
    public Transform[] leftOffMeshlink;                                                           //“左场景”-OffMeshlink
    public Transform[] leftRedRay;                                                                //“左场景”-红色射线检测
    public Transform[] leftRedRoad;                                                               //“左场景”-红色位置
    public Transform[] leftCloseObject;                                                           //“左场景”-当进入该场景时，需要关闭打开的物体
    public Transform[] leftRepeatPoint;                                                           //“左场景”-重复点
 
    /// <summary>
    /// These bit values are only assigned to agent.areaMask, so they act as NavMesh area masks
    /// (areas 3 to 6). allLayer adds area 0 and equals 1 + 8 + 16 + 32 + 64 = 121.
    /// </summary>
    private int frontLayer = 1 << 3;                                                                                           //“前”的射线检测层数
    private int backLayer = 1 << 4;                                                                                            //“后”的射线检测层数
    private int rightLayer = 1 << 5;                                                                                           //“右”的射线检测层数
    private int leftLayer = 1 << 6;                                                                                            //“左”的射线检测层数
    private int allLayer = 1 << 0 | 1 << 3 | 1 << 4 | 1 << 5 | 1 << 6;                                                           //总的射线检测层数
    /// <summary>
    /// Holds the mask last given to agent.areaMask: 121 in free view, or 121 minus the opposite
    /// side's bit in a side view. Subtracting works as clearing because that bit is always set in
    /// allLayer.
    /// </summary>
    private int navLayer;                                                                                       //射线层数结合
    
    /// <summary>
    /// Frames the left button has been held; Move treats a release after more than 35 frames as a
    /// drag and issues no move.
    /// </summary>
    private int MouseDownTime;                                                                                //鼠标的按下时间

    private Animation sanjiaoAnim;                                                                              //地面三角的动画
    /// <summary>
    /// Refreshed each frame by the downward linecast in Update. Its transform is the tile under the
    /// player, read by ContainRoad, RepeatPoint, ChangeColour, FinalTarget and the double-click.
    /// </summary>
    private RaycastHit hitColour;                                                                               //主角向下检测

    /// <summary>
    /// 0 until RepeatPoint has run in the current side view; a double-click from free view resets
    /// it to 0 before Status picks the side.
    /// </summary>
    private int repeatPointCount;                                                                               //重复点标记->为0时移动镜头


    public Transform light;                                                                                  //灯
    public Transform target;                                                                                 //镜像的位置
    /// <summary>
    /// Degrees per frame for the yaw snap in camerarotate; the value is not scaled by
    /// Time.deltaTime.
    /// </summary>
    public float rotateSpeed;                                                                                //旋转的速度
    private RaycastHit hitRood;                                                                              //主角向下的检测
    /// <summary>
    /// Written only on mouse release by the camera raycast in Update, so between releases it holds
    /// the result of the latest release.
    /// </summary>
    private RaycastHit hitPosition;                                                                          //鼠标的检测
    private Ray ray;                                                                                          //摄像机发射的射线
    private NavMeshPath path;                                                                                   //寻路的一个路径
    /// <summary>
    /// Taken from the clicked object's transform position rather than the raycast hit point, so the
    /// agent heads for the tile's pivot.
    /// </summary>
    private Vector3 road;                                                                                       //寻路的一个路径的终点

    private Animation anim;
    /// <summary>
    /// Layer of the last tile seen under the player. It keeps its value on frames when the downward
    /// linecast finds nothing, so the arrow colours persist.
    /// </summary>
    private int layerNum;
    
    public Transform mainCamera;                                                                    //摄像机
    private RaycastHit hitPlayer;                                                                   //对摄像机的射线检测

    /// <summary>
    /// Compared by reference with the tile under the player; standing on it triggers the save in
    /// FinalTarget.
    /// </summary>
    public Transform finalPoint;                                                                    //终点
    public GameObject panel;                                                                        //过关

    public GameObject sanjiao;                                                                      //箭头按下水平面的标记


    /// <summary>
    /// Caches the components that Update uses without null checks, so it must run before the first
    /// Update.
    /// </summary>
    void Start()
    {
        //col箭头渲染器，采用数组
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();
        //箭头动画
        anim = player.GetComponent<Animation>();
        //初始化场景状态
        layerNum = 0;
        // Replaced by allLayer on the first Update, because sceneNum starts as "freedom".
        navLayer = 1;
        //找到导航组件NevMeshAgent
        click = transform.GetComponent<MouseClick>();
        // The mode string read by Update's switch; only Status and the double-click branch change
        // it.
        sceneNum = "freedom";
        agent = player.GetComponent<NavMeshAgent>();
        //获取导航路网组件Path
        path = new NavMeshPath();
        //获取transform值
        playerAnim = player.GetComponent<Animation>();
        //地面箭头的动画
        sanjiaoAnim = sanjiao.GetComponent<Animation>();
    }

    /// <summary>
    /// The downward linecast and the release raycast refresh hitColour and hitPosition before the
    /// double-click and the mode switch read them. FinalTarget runs earlier, so it sees the
    /// previous frame's hitColour.
    /// </summary>
    void Update()
    {
        click.AllowMove();
        FinalTarget();

        // On the press frame the counter is first raised and then zeroed by the next check, so it
        // counts only the frames held after the press.
        if (Input.GetMouseButton(0))
        {
            MouseDownTime++;
        }
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownTime = 0;
        }

        //col箭头动画
        anim.Play("菱形");
          
        //主角向下的射线
        Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour);
        //主角视角
        playerCamera.transform.position = transform.position;
        // Because playerCamera copies the rig's pose every frame, tweening or orbiting this
        // transform moves that camera.
        playerCamera.transform.eulerAngles = transform.eulerAngles;
        //灯的视角
        light.transform.position = transform.position;
        // The light takes the rig's position and yaw, pitches 15 degrees further down and drops
        // the roll.
        light.transform.eulerAngles = new Vector3(transform.transform.eulerAngles.x + 15, transform.transform.eulerAngles.y, 0);

        //点击鼠标发射射线
        if (Input.GetMouseButtonUp(0))
        {
            // Casts against all layers up to 1000 units, and only on release, so holding and
            // dragging does not retarget until the button comes up.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray,out hitPosition, 1000, -1);
        }

        //时间递减
        if (time != 0)
        {
            time--;
        }

        //双击的操作
        if (click.DoubleClick())
        {
            // Move requires click.stime to equal 50, so zeroing it stops the taps of this
            // double-click from also issuing a move until stime is 50 again.
            click.stime = 0;

            if (hitColour.transform != null)
            {
                // Turning the agent off and on drops its current path. The new destination is the
                // pivot of the tile under the player, which settles the player on that tile as the
                // view changes.
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(hitColour.transform.position);
            }
            //如果处于自由场景->转为自由视角->其他情况转到底面视角
            if (sceneNum == "freedom")
            {
                // Enters a side view: all triggers go off (the switch below re-enables the chosen
                // side's), the player camera renders only layer 8, and the current pose is saved
                // for the way back.
                CloseAllTrigger(AllTrigerFather);
                repeatPointCount = 0;
                playerCamera.GetComponent<Camera>().cullingMask = 1 << 8;
                position = this.transform.position;
                angle = this.transform.eulerAngles;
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
                // Leaves a side view: the rig jumps straight back to the saved pose with no tween,
                // and every layer is rendered again.
                playerCamera.GetComponent<Camera>().cullingMask = -1;
                sceneNum = "freedom";
                OpenAllTrigger(AllTrigerFather);
                transform.position = position;
                transform.eulerAngles = angle;
            }
        }

        //确定场景
        switch (sceneNum)
        {
            case "freedom":
                // Free view repeats all of this every frame: all links off, the full area mask,
                // arrow colours from the tile underfoot, the orbit and yaw snap, and click-to-move
                // with no ground-layer test.
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                navLayer = allLayer;
                agent.areaMask = navLayer;
                ChangeColour();
                camerarotate();
                Move(-1);
                break;

            // All four side cases follow one pattern. First enable the side's trigger colliders
            // and tween the rig into its pose. Once the rig is exactly there, run RepeatPoint
            // once, exclude the opposite side's NavMesh area and handle the red tiles.
            case "front":
                //打开对应的trigger
                OpenTrigger(allFrontRedRoad);

                //如果18没有到位，则视角转变
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    //消除x轴上的视角不同值
                    if (transform.eulerAngles.x > 180)
                    {
                        // A pitch above 180 is a view tilted upward (350 is 10 degrees up).
                        // Snapping it to 1 lets MoveTowards ease to 0 instead of running 350
                        // degrees the long way round.
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    //使视角转换时间不过长
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    //如果重复点没有走过，则走一次
                    if (repeatPointCount == 0)
                    {
                        // Runs only after the tween ends, so any warp happens with the camera
                        // already in place.
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }
                    //激活Nav的挂载组件
                    navLayer = allLayer - backLayer;
                    // Clears the back area bit: 121 - 16 = 105.
                    agent.areaMask = navLayer;
                    //白色覆盖
                    if (!ContainRoad(allFrontRedRoad))
                    {
                        // Off every red-road tile the arrow resets to white. Side views never call
                        // ChangeColour, so the red colours are set only in free view.
                        ChangeWhite();
                    }
                    //如果碰到红色位置，有两种情况：第一种是直接点击红色线
                    if (ContainRoad(frontRedRoad))
                    {
                        // While the player stands on a red position, this side's links are opened
                        // every frame and OffMeshLinkTp may end a traversal early.
                        OpenOffMeshLink(frontOffMeshlink);
                        OffMeshLinkTp();
                        //第二种是隔着物体点击红色线
                        if (ContainColour(hitPosition, frontRedRay))
                        {
                            // Move(10) moves only if the tile under the player is on layer 10 and
                            // the last released click hit one of the listed ray objects.
                            Move(10);
                        }
                    }
                }
                break;

            case "back":
                //打开对应的trigger
                OpenTrigger(allBackRedRoad);

                //如果18没有到位，则视角转变
                if (transform.eulerAngles != backAngle || transform.position != backPosition)
                {
                    //消除x轴上的视角不同值
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    // A yaw in [315, 360) heads for 360 rather than 0; from 340 that is a
                    // 20-degree turn instead of 340.
                    if (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360)
                    {
                        //使视角转换时间不过长
                        transform.position = Vector3.MoveTowards(transform.position, backPosition, screenSpeed * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle2, screenSpeed1 * Time.deltaTime);
                    }
                    else
                    {
                        //使视角转换时间不过长
                        transform.position = Vector3.MoveTowards(transform.position, backPosition, screenSpeed * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle, screenSpeed1 * Time.deltaTime);
                    }
                }
                else
                {
                    //如果重复点没有走过，则走一次
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(backRepeatPoint);
                        repeatPointCount = 1;
                    }
                    //激活Nav的挂载组件
                    navLayer = allLayer - frontLayer;
                    // Clears the front area bit: 121 - 8 = 113.
                    agent.areaMask = navLayer;
                    //白色覆盖
                    if (!ContainRoad(allBackRedRoad))
                    {
                        ChangeWhite();
                    }
                    //如果碰到红色位置，有两种情况：第一种是直接点击红色线
                    if (ContainRoad(backRedRoad))
                    {
                        OpenOffMeshLink(backOffMeshlink);
                        OffMeshLinkTp();
                        //第二种是隔着物体点击红色线
                        if (ContainColour(hitPosition, backRedRay))
                        {
                            Move(10);
                        }
                    }
                }
                break;

            case "left":
                //打开对应的trigger
                OpenTrigger(allLeftRedRoad);

                //如果18没有到位，则视角转变
                if (transform.eulerAngles != leftAngle || transform.position != leftPosition)
                {
                    //消除x轴上的视角不同值
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }

                    //使视角转换时间不过长
                    transform.position = Vector3.MoveTowards(transform.position, leftPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, leftAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    //如果重复点没有走过，则走一次
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(leftRepeatPoint);
                        repeatPointCount = 1;
                    }
                    //激活Nav的挂载组件
                    navLayer = allLayer - rightLayer;
                    // Clears the right area bit: 121 - 32 = 89.
                    agent.areaMask = navLayer;
                    //白色覆盖
                    if (!ContainRoad(allLeftRedRoad))
                    {
                        ChangeWhite();
                    }
                    //如果碰到红色位置，有两种情况：第一种是直接点击红色线
                    if (ContainRoad(leftRedRoad))
                    {
                        OpenOffMeshLink(leftOffMeshlink);
                        OffMeshLinkTp();
                        //第二种是隔着物体点击红色线
                        if (ContainColour(hitPosition, leftRedRay))
                        {
                            Move(10);
                        }
                    }
                }
                break;

            case "right":
                //打开对应的trigger
                OpenTrigger(allRightRedRoad);

                //如果18没有到位，则视角转变
                if (transform.eulerAngles != rightAngle || transform.position != rightPosition)
                {
                    //消除x轴上的视角不同值
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    //使视角转换时间不过长
                    transform.position = Vector3.MoveTowards(transform.position, rightPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, rightAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    //如果重复点没有走过，则走一次
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(rightRepeatPoint);
                        repeatPointCount = 1;
                    }
                    //激活Nav的挂载组件
                    navLayer = allLayer - leftLayer;
                    // Clears the left area bit: 121 - 64 = 57.
                    agent.areaMask = navLayer;
                    //白色覆盖
                    if (!ContainRoad(allRightRedRoad))
                    {
                        ChangeWhite();
                    }
                    //如果碰到红色位置，有两种情况：第一种是直接点击红色线
                    if (ContainRoad(rightRedRoad))
                    {
                        OpenOffMeshLink(rightOffMeshlink);
                        OffMeshLinkTp();
                        //第二种是隔着物体点击红色线
                        if (ContainColour(hitPosition, rightRedRay))
                        {
                            Move(10);
                        }
                    }
                }
                break;

            case "top":
                break;
        }    
    }

    //摄像机旋转
    void camerarotate()
    {
        //移动端的旋转
        if(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            //获取旋转值
            float angle_firstAxis = Input.GetAxis("Mouse X");
            // A one-finger drag orbits the rig around target. Mouse X turns it about world up at
            // 2.5 degrees per axis unit, and the negated Mouse Y pitches it about its own right
            // axis within the limits below.
            float angle_secondAxis = -Input.GetAxis("Mouse Y");
            //第一个轴————水平轴
            transform.RotateAround(target.transform.position, Vector3.up, angle_firstAxis * 2.5f);
            //第二个轴————垂直轴
            if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
            {
                transform.RotateAround(target.transform.position, transform.right, angle_secondAxis * 2.5f);
            }
            else
            {
                // Unity reports angles in [0, 360), so the -1 bound admits every pitch up to 75.
                // Between 75 and 90 only negative amounts apply: at 80, an input of -0.4 gives 79.
                // At 300 or more, when looking up, only non-negative amounts apply, bringing the
                // view back down.
                if (transform.eulerAngles.x > 75 && angle_secondAxis < 0 && transform.eulerAngles.x <= 90)
                {
                    transform.RotateAround(target.transform.position, transform.right, angle_secondAxis * 2.5f);
                }
                else
                {
                    if (transform.eulerAngles.x >= 300 && angle_secondAxis >= 0)
                    {
                        transform.RotateAround(target.transform.position, transform.right, angle_secondAxis * 2.5f);
                    }
                }
            }
        }
        else
        {
            //正背面情况，不可旋转
            if(transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
            {
                //（45-90）度
                if (transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
                {
                    // With no drag and a pitch that isn't steep, the eight checks ease the yaw by
                    // rotateSpeed per frame toward the nearest multiple of 90. Turning about
                    // Vector3.down lowers the yaw and about Vector3.up raises it, so yaw 30 falls
                    // toward 0, 60 rises toward 90 and 100 falls toward 90.
                    transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
                }
                //（315-360）度 
                if (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360)
                {
                    transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
                }
                //（45-135）度
                if (transform.eulerAngles.y >= 45 && transform.eulerAngles.y < 90)
                {
                    transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
                }
                if (transform.eulerAngles.y >= 90 && transform.eulerAngles.y < 135)
                {
                    transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
                }
                //（135-225）度
                if (transform.eulerAngles.y >= 135 && transform.eulerAngles.y < 180)
                {
                    transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
                }
                // The split between turning back to 180 and on to 270 is at 225.
                if (transform.eulerAngles.y >= 180 && transform.eulerAngles.y < 225)
                {
                    transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
                }
                //（225-315）度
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
    
    
    //状态 _ 改变场景视角
    void Status()
    {
        // Between 75 and 180 degrees the camera looks too steeply down for any side. In that case
        // sceneNum stays "freedom" and Update turns the triggers back on.
        if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
        {
            //前场景
            if (transform.eulerAngles.y < 225 && transform.eulerAngles.y >= 135)
            {
                // Each side owns a 90-degree yaw wedge centred on its pose angle: back 0, right
                // 90, front 180, left 270. For example, yaw 200 at pitch 30 picks front.
                sceneNum = "front";
            }
            //左场景
            if (transform.eulerAngles.y < 315 && transform.eulerAngles.y >= 225)
            {
                sceneNum = "left";
            }
            //后场景
            if ((transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0) || (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360))
            {
                sceneNum = "back";
            }
            //右场景
            if (transform.eulerAngles.y < 135 && transform.eulerAngles.y >= 45)
            {
                sceneNum = "right";
            }
        }
    }
    
    //判断Tf是否包含主角点击位置
    bool ContainRoad(Transform[] tf)
    {
        // Matches the tile under the player against the array by reference; a null array gives
        // false.
        if (tf != null)
        {
            foreach (var item in tf)
            {
                if (hitColour.transform == item)
                    return true;

            }
        }
        return false;
    }
    //判断Tf是否包含主角点击方向
    bool ContainColour(RaycastHit hit, Transform[] tf)
    {
        // Works like ContainRoad but tests the hit it is given, which Update passes as the last
        // click.
        if (tf != null)
        {
            foreach (var item in tf)
            {
                if (hit.transform == item)
                    return true;
            }
        }
        return false;
    }

    //打开Trigger
    void OpenTrigger(Transform[] tf)
    {
        // Has no null check, so the array must be assigned and each element must carry a Collider.
        // It runs every frame in a side view, which keeps these colliders on after
        // CloseAllTrigger.
        foreach (var item in tf)
        {
            //打开trigger碰撞器
            item.GetComponent<Collider>().enabled = true;
        }
    }
    //关闭Trigger
    void CloseTrigger(Transform[] tf)
    {
        // Null-safe counterpart of OpenTrigger; each element still needs a Collider.
        if (tf != null)
        {
            foreach (var item in tf)
            {
                //关闭trigger碰撞器
                item.GetComponent<Collider>().enabled = false;
            }
        }
    }
    //打开全部Trigger
    void OpenAllTrigger(Transform tf)
    {
        // GetComponentsInChildren includes tf's own collider and, by default, only components on
        // active objects, so colliders on inactive children keep their state.
        Collider[] triger = tf.GetComponentsInChildren<Collider>();
        foreach (Collider item in triger)
        {
            item.enabled = true;
        }
    }
    //关闭全部Trigger
    void CloseAllTrigger(Transform tf)
    {
        Collider[] triger = tf.GetComponentsInChildren<Collider>();
        foreach (Collider item in triger)
        {
            item.enabled = false;
        }
    }

    //打开OffMeshLink
    void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        // A null array is skipped; otherwise each element must have an OffMeshLink component.
        if (offMeshLinkTF != null)
        {
            foreach (var item in offMeshLinkTF)
            {
                item.GetComponent<OffMeshLink>().activated = true;
            }
        }
    }

    //关闭全部OffMeshLink
    void CloseAllOffMeshLink(Transform tf)
    {
        // Runs every frame in free view, so links opened in a side view close on the first frame
        // after returning.
        OffMeshLink[] offMeshLink = tf.GetComponentsInChildren<OffMeshLink>();
        foreach (OffMeshLink item in offMeshLink)
        {
            item.activated = false;
        }
    }


    //移动
    void Move(int layerMaskNum)
    {
        // road keeps its previous value when the last click hit nothing. layerMaskNum is compared
        // with a GameObject layer index, not a mask, and -1 selects the free-view rules.
        if (hitPosition.transform != null)
        {
            road = hitPosition.transform.position;
        }
        //（场景不为自由视角时）
        if (layerMaskNum != -1)
        {
            //向下发射射线
            if (Physics.Linecast(player.transform.position - 2 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitRood))
            {
                //发送的射线检测到的色块为目标时 && 处于鼠标点击状态 && 处于可寻路状态 && 寻路有路可走
                if (hitRood.transform.gameObject.layer == layerMaskNum && Input.GetMouseButtonUp(0) && agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
                {
                    // A move is ordered only for a short click (35 frames or fewer) while
                    // click.stime is 50; otherwise the hold counter is cleared. CalculatePath
                    // obeys agent.areaMask, so in a side view a path through the opposite side's
                    // area never completes.
                    if(MouseDownTime <= 35 && click.stime == 50)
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
            return;
        }

        //场景处于自由视角时
        if (layerMaskNum == -1)
        {
            //发射射线不为空的情况下 && 处于鼠标点击状态
            if (hitPosition.transform != null && Input.GetMouseButtonUp(0))
            {
                //处于可寻路状态 && 寻路有路可走
                if (agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
                {
                    // Free view skips the ground-layer test, so any clicked object with a complete
                    // path becomes a target.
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

    //OffMeshLink的移动
    void OffMeshLinkTp()
    {
        // In a side view, ends the current link traversal at once when the player is within 5.5
        // units of either end, at most once per 10 frames.
        if(agent.isOnOffMeshLink == true)
        {
            if(sceneNum != "freedom")
            {
                if (time == 0)
                {
                    if (Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.endPos) <= 5.5)
                    {
                        agent.CompleteOffMeshLink();
                        time = 10;
                    }
                    if (Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.startPos) <= 5.5)
                    {
                        agent.CompleteOffMeshLink();
                        time = 10;
                    }
                }
            }
        }
    }

    //重复点，强行点击转场镜头
    void RepeatPoint(Transform[] tf)
    {
        // Entry 0 is the warp target, and entries 1 and 2 are the tiles that trigger it. With two
        // or fewer entries only entry 1 is checked, so the array needs at least two, and entries
        // past index 2 are ignored. A player standing on entry 1 when the view settles is placed 4
        // units above entry 0.
        if (tf != null && tf.Length != 0)
        {
            if (tf.Length <= 2)
            {
                if(hitColour.transform == tf[1])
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


    //改变色块颜色
    void ChangeColour()
    {
        //射线检测，当射线没有检测到主角时，col箭头变为半透明
        if (!Physics.Linecast(mainCamera.position, transform.position, out hitPlayer) || hitPlayer.transform.gameObject.layer != 8)
        {
            // Dims the three arrow parts to alpha 0.2, keeping their RGB, when the line from
            // mainCamera to this object is clear or first meets something not on layer 8.
            renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b, 0.2f);
            renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b, 0.2f);
            renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b, 0.2f);
        }
        //获取层数的so
        if (hitColour.transform != null)
        {
            layerNum = hitColour.transform.gameObject.layer;
        }
        //第九层的时候
        if (layerNum == 9)
        {
            // A layer-9 or layer-10 tile sets the colours outright: red goes on part 1 for layer 9
            // and on part 0 for layer 10, and the rest are white.
            renderer[0].material.color = white;
            renderer[1].material.color = redTransparent;
            renderer[2].material.color = whiteTransparent;
        }
        //第十层的时候
        if (layerNum == 10)
        {
            renderer[0].material.color = red;
            renderer[1].material.color = whiteTransparent;
            renderer[2].material.color = whiteTransparent;
        }
    }

    //col箭头变为半透明的白色
    void ChangeWhite()
    {
        // Same as the layer-9 colours except that part 1 is translucent white instead of red.
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }

    //当到达指定位置时，过关
    void FinalTarget()
    {
        //获取txt文件
        FileInfo f = new FileInfo(Application.persistentDataPath + "/Level.txt");

        // Runs every frame, so the read and rewrite repeat on each frame the player stays on
        // finalPoint. Level.txt must already exist, because StreamReader opens it directly.
        if (hitColour.transform != null)
        {
            if (hitColour.transform == finalPoint)
            {
                panel.SetActive(true);
                //获取txt
                StreamReader sr = new StreamReader(Application.persistentDataPath + "/Level.txt");
                string msg = sr.ReadToEnd();
                sr.Close(); sr.Dispose();
                //以系统自带的json格式来解读txt读出来的数值
                Level level = JsonUtility.FromJson<Level>(msg);
                //设置level3数值为1
                level.level3 = 1;
                // CreateText replaces the file's content with the re-serialized Level object,
                // whose level3 is now 1.
                string jsonStr = JsonUtility.ToJson(level);
                StreamWriter sw = f.CreateText();
                sw.Write(jsonStr);
                sw.Close(); sw.Dispose();
            }
        }
    }

    //点击地面出现箭头，并且位置为目标位置
    void PlaySanJiao()
    {
        // Move calls this just before SetDestination, so the clip plays at road, one unit up,
        // where the agent is headed.
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");
    }
}
