/*
 * Binds tuning controls by name from a PropsProxy, fills them from the main role, camera and
 * static settings once that role exists, and writes edits back when buttons are pressed. Slider
 * and speed inputs apply as they change, while the other inputs apply only through the update
 * buttons. The public static fields outlive the panel and can be reached from any class. Evolution
 * settings are saved to PlayerPrefs under SkillEditor_ keys and restored in OnMainRoleLoaded, but
 * the career keys are only written.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParametertTest : MonoBehaviour
{
    public static bool isTest = false;
    public static bool isRun = false;
    public static bool isRun_2 = false;
    public static bool isEvoluation = false;//是否为进化状态
    /// <summary>
    /// Filled from the evolution input by OnUpdateEvolution and stays empty until then.
    /// </summary>
    public static string evolutionResID = "";
    /// <summary>
    /// Parsed from the evolution scale input in OnUpdateEvolution and stays 1 until then.
    /// </summary>
    public static float evolutionScale = 1;
    /// <summary>
    /// Set from the model scale input by OnUpdateAll and reset to 1 by OnUpdateEvolution.
    /// </summary>
    public static float lockScale = 1;

    /// <summary>
    /// Taken from the main role's moveSpeed once, when that role is loaded; OnUpdateAll does not
    /// refresh it.
    /// </summary>
    public static float runspeedTest;//移动速度 缩放比例
    /// <summary>
    /// These three buff ids are parsed from the evolution inputs in OnUpdateEvolution, where the
    /// inputs default to 666.
    /// </summary>
    public static int standBuff;//站立buff
    public static int moveBuff;//行走buff
    public static int readyBuff;//待机buff

    /// <summary>
    /// Starts true and is flipped by F5 in Update.
    /// </summary>
    public static bool drawRange = true;

    protected InputField modelScaleInput;
    protected InputField cameraDistInput;
    protected InputField runAnimationSpeedInput;
    protected InputField runMixMinSpeedInput;
    protected InputField runMixMaxSpeedInput;
    protected InputField turnSpeedInput;
    protected InputField moveSpeedInput;

    protected Toggle overrideSpeedToggle;
    protected InputField halfFastSpeedInput;
    protected InputField fastSpeedInput;

    protected Slider timeScaleSlider;
    protected InputField timeScaleInput;

    protected InputField carrerIDInput;
    protected Button updateCarrerBtn;

    protected InputField evolutionInput;
    protected InputField evolutionStandBuffInput;
    protected InputField evolutionMoveBuffInput;
    protected InputField evolutionReadyBuffInput;
    protected InputField evolutionTimeInput;
    protected InputField evolutionScaleInput;
    protected InputField LvInput;
    protected InputField skinInput1;
    protected Button updateEvolutionBtn;

    protected Button updateAllBtn;
    public void Awake()
    {
        // The PropsProxy must be on the same GameObject; if it is missing, GetComponent gives null
        // and the first props.Get call throws.
        PropsProxy props = GetComponent<PropsProxy>();

        modelScaleInput = props.Get<InputField>("ModelScaleInput");
        cameraDistInput = props.Get<InputField>("CameraDistInput");
        runAnimationSpeedInput = props.Get<InputField>("RunAnimationSpeed");
        runMixMinSpeedInput = props.Get<InputField>("RunMixSpeedMin");
        runMixMaxSpeedInput = props.Get<InputField>("RunMixSpeedMax");
        turnSpeedInput = props.Get<InputField>("TurnSpeedInput");
        moveSpeedInput = props.Get<InputField>("MoveSpeedInput");

        overrideSpeedToggle = props.Get<Toggle>("OverrideSpeed");
        halfFastSpeedInput = props.Get<InputField>("HalfFastSpeedInput");
        fastSpeedInput = props.Get<InputField>("FastSpeedInput");
        // These defaults are set before the value-change listeners are attached further down, so
        // they do not reach SkillDataMgrForEditor until the text is edited.
        halfFastSpeedInput.text = "5";
        fastSpeedInput.text = "8";

        timeScaleSlider = props.Get<Slider>("TimeScale");
        timeScaleInput = props.Get<InputField>("TimeScaleInput");
        timeScaleInput.text = "1";

        carrerIDInput = props.Get<InputField>("CarrerInput");
        LvInput = props.Get<InputField>("LvInput");
        skinInput1 = props.Get<InputField>("SkinInput");
        updateCarrerBtn = props.Get<Button>("UpdateCarrerBtn");

        evolutionInput = props.Get<InputField>("EvolutionResourceID");
        evolutionStandBuffInput = props.Get<InputField>("EvolutionStandBuff");
        evolutionMoveBuffInput = props.Get<InputField>("EvolutionMoveBuff");
        evolutionReadyBuffInput = props.Get<InputField>("EvolutionReadyBuff");
        evolutionScaleInput = props.Get<InputField>("EvolutionScale");
        // The chained assignment gives both the stand and move buff inputs 666, while the ready
        // buff input stays empty until OnMainRoleLoaded fills it.
        evolutionStandBuffInput.text = evolutionMoveBuffInput.text = "666";
        evolutionTimeInput = props.Get<InputField>("EvolutionTime");
        // OnMainRoleLoaded later replaces this with the saved value, which defaults to 6.
        evolutionTimeInput.text = Role.mEvolutionTime.ToString();

        updateEvolutionBtn = props.Get<Button>("EvolutionBtn");

        updateAllBtn = props.Get<Button>("UpdateAllBtn");
        updateAllBtn.onClick.AddListener(OnUpdateAll);
        updateCarrerBtn.onClick.AddListener(OnUpdateCarrer);
        updateEvolutionBtn.onClick.AddListener(OnUpdateEvolution);

        timeScaleSlider.onValueChanged.AddListener(OnTimeScaleChange);
        halfFastSpeedInput.onValueChanged.AddListener(OnHalfChange);
        fastSpeedInput.onValueChanged.AddListener(OnFullChange);
        // If the main role already exists, the fields are filled now; otherwise the panel waits
        // for the loaded event.
        if (Singleton<GameScene>.Instance.mainRole != null)
        {
            OnMainRoleLoaded();
        }
        else
        {
            GameDispatcher.AddEventListener(GameEvent.ON_MAIN_ROLE_LOADED, OnMainRoleLoaded);
        }
    }

    private void OnTimeScaleChange(float v)
    {
        // The slider value equals v; the text box only mirrors it, and typing in the box alone
        // changes nothing until OnUpdateAll parses it.
        Time.timeScale = timeScaleSlider.value;
        timeScaleInput.text = timeScaleSlider.value.ToString();
    }

    private void OnHalfChange(string s)
    {
        float v;
        // Text that does not parse, such as an empty field in the middle of an edit, leaves the
        // previous partSpeed as it is.
        if (float.TryParse(halfFastSpeedInput.text, out v)) SkillDataMgrForEditor.partSpeed = v;
    }
    private void OnFullChange(string s)
    {
        float v;
        // Unparsable text leaves fullSpeed unchanged.
        if (float.TryParse(fastSpeedInput.text, out v)) SkillDataMgrForEditor.fullSpeed = v;
    }

    private void OnMainRoleLoaded()
    {

        // Unsubscribing right away makes the fill happen once, whether it was triggered by the
        // event or called directly from Awake.
        GameDispatcher.RemoveEventListener(GameEvent.ON_MAIN_ROLE_LOADED, OnMainRoleLoaded);
        cameraDistInput.text = Singleton<CameraControl>.Instance.viewDist.ToString();
        modelScaleInput.text = Singleton<GameScene>.Instance.mainRole.scale.ToString();
        runAnimationSpeedInput.text = Singleton<Global>.Instance.runAnimSpeed.ToString();
        // The RunMixSpeedMin input maps to runMixSpeed and RunMixSpeedMax to runMixTurn, and
        // OnUpdateAll writes them back in the same pairing.
        runMixMinSpeedInput.text = AnimatorStateControl.runMixSpeed.ToString();
        runMixMaxSpeedInput.text = AnimatorStateControl.runMixTurn.ToString();
        moveSpeedInput.text = SkillDataMgrForEditor.speed.ToString();
        runspeedTest = Singleton<GameScene>.Instance.mainRole.moveSpeed;
        timeScaleSlider.value = Time.timeScale;
        turnSpeedInput.text = Singleton<GameScene>.Instance.mainRole.turningSpeed.ToString();
        carrerIDInput.text = Singleton<GameScene>.Instance.mainRole.GetElementData<Game.p_vmap_role>().carrer.ToString();

        // Reads the keys that OnUpdateEvolution writes, with defaults of 666 for the buffs, 2 for
        // scale, 6 for time and empty for the resource id.
        evolutionStandBuffInput.text = PlayerPrefs.GetString("SkillEditor_standBuff", "666");
        evolutionReadyBuffInput.text = PlayerPrefs.GetString("SkillEditor_readyBuff", "666");
        evolutionMoveBuffInput.text = PlayerPrefs.GetString("SkillEditor_moveBuff", "666");
        evolutionScaleInput.text = PlayerPrefs.GetString("SkillEditor_evolutionScale", "2");
        evolutionTimeInput.text = PlayerPrefs.GetString("SkillEditor_evolutionTime", "6");
        evolutionInput.text = PlayerPrefs.GetString("SkillEditor_evolutionResID", "");
    }

    /// <summary>
    /// Applies fields in order with float.Parse, which throws on empty or malformed text, so the
    /// settings handled before a bad field are already applied.
    /// </summary>
    private void OnUpdateAll()
    {
        //摄像机远点
        Singleton<GameScene>.Instance.defaultCameraViewDist = float.Parse(cameraDistInput.text);
        //角色缩放
        lockScale = float.Parse(modelScaleInput.text);
        Singleton<GameScene>.Instance.mainRole.scale = lockScale;
        //转向速度
        Singleton<GameScene>.Instance.mainRole.turningSpeed = float.Parse(turnSpeedInput.text);
        //跑步动画速度
        Singleton<Global>.Instance.runAnimSpeed = float.Parse(runAnimationSpeedInput.text);
        // Copies the new default into the live camera distance so the view changes immediately.
        Singleton<CameraControl>.Instance.viewDist = Singleton<GameScene>.Instance.defaultCameraViewDist;
        //动作与跑步动画播放速度关系
        AnimatorStateControl.runMixSpeed = float.Parse(runMixMinSpeedInput.text);
        AnimatorStateControl.runMixTurn = float.Parse(runMixMaxSpeedInput.text);
        //移动速度
        Singleton<GameScene>.Instance.mainRole.moveSpeed = float.Parse(moveSpeedInput.text);
        // Move speed goes both to the role and to the editor value that OnMainRoleLoaded reads
        // back into this input.
        SkillDataMgrForEditor.speed = float.Parse(moveSpeedInput.text);
        //全局速度
        Time.timeScale = float.Parse(timeScaleInput.text);
    }
    /// <summary>
    /// Edits the role's p_vmap_role in place and then pushes it with UpdateDataModel; if byte.Parse
    /// fails, for example on "300", the earlier fields are already changed but UpdateDataModel is
    /// never reached.
    /// </summary>
    private void OnUpdateCarrer()
    {
        //职业类型
        Game.p_vmap_role template = Singleton<GameScene>.Instance.mainRole.GetElementData<Game.p_vmap_role>();
        template.carrer = byte.Parse(carrerIDInput.text);
        template.lv = byte.Parse(LvInput.text);
        template.skin.lv1 = ushort.Parse(skinInput1.text);
        // score_lv follows lv so the two levels match.
        template.score_lv = template.lv;
        Singleton<GameScene>.Instance.mainRole.UpdateDataModel(template);

        // These three keys are saved, but this class never reads them back.
        PlayerPrefs.SetString("SkillEditor_Carrer", template.carrer.ToString());
        PlayerPrefs.SetString("SkillEditor_Carrer_Lv", template.lv.ToString());
        PlayerPrefs.SetString("SkillEditor_Carrer_skin1", template.skin.lv1.ToString());

    }
    /// <summary>
    /// Switches the panel into evolution mode: scale is forced to 1, the level becomes 15, and the
    /// parsed buffs, scale, time and resource id go into the statics and PlayerPrefs.
    /// </summary>
    private void OnUpdateEvolution()
    {
        //进化状态
        isEvoluation = true;
        //缩放比例为1
        lockScale = 1;
        // The scale input is reset as well, so a later OnUpdateAll does not bring back the
        // previous scale.
        modelScaleInput.text = "1";
        Game.p_vmap_role template = Singleton<GameScene>.Instance.mainRole.GetElementData<Game.p_vmap_role>();

        //进化BUFF设定
        standBuff = int.Parse(evolutionStandBuffInput.text);
        moveBuff = int.Parse(evolutionMoveBuffInput.text);
        // A non-numeric buff field throws here after isEvoluation and lockScale have already
        // changed, which leaves the role flagged but not updated.
        readyBuff = int.Parse(evolutionReadyBuffInput.text);

        //进化缩放比
        evolutionScale = float.Parse(evolutionScaleInput.text);
        //进化时间
        Role.mEvolutionTime = float.Parse(evolutionTimeInput.text);

        //进化阶段更换SKIN
        evolutionResID = evolutionInput.text;

        // The chained assignment sets both lv and score_lv to 15.
        template.lv = template.score_lv = 15;
        Singleton<GameScene>.Instance.mainRole.UpdateDataModel(template);

        PlayerPrefs.SetString("SkillEditor_standBuff", standBuff.ToString());
        PlayerPrefs.SetString("SkillEditor_moveBuff", moveBuff.ToString());
        PlayerPrefs.SetString("SkillEditor_readyBuff", readyBuff.ToString());
        PlayerPrefs.SetString("SkillEditor_evolutionScale", evolutionScale.ToString());
        PlayerPrefs.SetString("SkillEditor_evolutionTime", Role.mEvolutionTime.ToString());
        // These keys match the ones OnMainRoleLoaded restores.
        PlayerPrefs.SetString("SkillEditor_evolutionResID", evolutionResID);
    }

    public void Update()
    {
        // GetKeyUp fires once per release, so each F5 press flips drawRange once.
        if (Input.GetKeyUp(KeyCode.F5))
        {
            drawRange = !drawRange;
        }
    }
}
