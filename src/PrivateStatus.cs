/*
 * Tracks one networked player's state: coin, score and lives counters kept in PlayerPrefs, and a
 * form in playerStatusId (1 to 3) that sets mass, movement and jump values, walk and run animation
 * speeds, and texture offsets. Pickups enter through server-only methods that RPC a net… method to
 * all peers, while coins, score and deaths change only on the instance whose networkView.isMine.
 * suofang slows time to 0.1 for 20 frames, and Update counts those frames down, then restores time
 * and re-sends the form colour through myColor, myColorServer and SmyColor. Level-end paths (flag,
 * door, boss, trigger) set guoguan and isYun, hide the joystick objects and start
 * GUIControl.guoguan, while deaths and pipe triggers load other scenes.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PrivateStatus : MonoBehaviour
{
    public int playerID;
    public Transform Joy;
    /// <summary>
    /// Static, so one flag is shared by every PrivateStatus; netdie uses it to ignore further
    /// deaths during its 2 second wait.
    /// </summary>
    public static bool isDead;
    public bool isWudi;
    public bool isYun;
    public GameObject joyShi;
    public int jinbi;
    public int score;
    public GUIControl GUIC;
    public PlayerJumping Pjump;
    public PlayerMovement Pmove;
    public Animation3D ani3D;
    public EffectFontPool EffectFontP;
    public GameObject[] effectObj;
    /// <summary>
    /// Static and shared by all instances. SmyColor maps 1, 2 and 3 to texture x offsets 0, 0.333
    /// and 0.666, and any other value leaves the textures unchanged. Start re-sends it, so the form
    /// survives a scene load.
    /// </summary>
    public static int playerStatusId = 1;
    public bool guoguan = false;
    public int thisGuanKa;
    public int playerNum;
    /// <summary>
    /// Static request flag. The owner's Update starts guoguanBossYiBian and clears it, so one
    /// request starts one coroutine.
    /// </summary>
    public static bool BossYibianDie = false;
    public GameObject rr;
    public GameObject rrMaoZi;
    public float offset;
    public float offset1;
    /// <summary>
    /// Frame countdown, not seconds. suofang sets it to 20 and Update subtracts 1 per frame, so the
    /// effect lasts 20 frames whatever Time.timeScale is.
    /// </summary>
    private float shuzi;
    /// <summary>
    /// Sign flipped each counted frame. It starts at 1, so the first frame gives -1 (offset 0.666)
    /// and the next gives +1 (offset 0.333).
    /// </summary>
    private int zf = 1;
    /// <summary>
    /// Set by suofang so that Update restores Time.timeScale and the colour exactly once when shuzi
    /// reaches 0.
    /// </summary>
    private bool TimeScoreGai;
    public AudioClip jiarenAudio;
    /// <summary>
    /// usejinbi and usescore hold the counters last broadcast by AddRPCnum, which lets every peer
    /// read the owner's values.
    /// </summary>
    public int usejinbi;
    public int usescore;
    public AudioClip putongAudio;
    private GameObject flag;
    private Transform flagT;
    /// <summary>
    /// Makes the first collision after guoguan the only one that starts walk on this instance.
    /// </summary>
    private bool PlayGuoguan;
    public Transform Playerdonghua;

    public void Awake()
    {
        // Detaching first means the zeroed position below is in world space, and Joy no longer
        // follows the player.
        Joy.parent = null;
        Joy.position = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Returning IEnumerator makes Unity run Start as a coroutine. Nothing follows the final one
    /// second wait.
    /// </summary>
    public IEnumerator Start()
    {
        EffectFontP = (EffectFontPool)GameObject.FindObjectOfType(typeof(EffectFontPool));
        isWudi = false;
        playerNum = PlayerPrefs.GetInt("PlayerNum", 0);
        xiashui = false;
        // A JoyShizi must exist in the scene: without one, the as cast yields null and reading
        // .gameObject throws.
        joyShi = (GameObject.FindObjectOfType(typeof(JoyShizi)) as JoyShizi).gameObject;
        guoguan = false;
        isYun = false;
        // Re-broadcasts the static form so every peer applies the textures carried over from the
        // previous scene.
        myColor();
        jinbi = PlayerPrefs.GetInt("jinbi", 0);
        score = PlayerPrefs.GetInt("score", 0);
        GUIC = (GUIControl)GameObject.FindObjectOfType(typeof(GUIControl));
        // Only the owner registers as GUIC.ps and seeds oldjinbi. Remote copies register as
        // GUIC.usePS through sendMe.
        if (networkView.isMine)
        {
            flagfall = false;
            GUIC.ps = this;
            GUIC.oldjinbi = jinbi;
        }
        GUIC.shouScore();
        // Effect indices in use: 0 is shown by netlv, 1 by netHong and netHitHuoqiu, 2 during yun
        // and 3 during netxingxing.
        for (int i = 0; i < effectObj.Length; i++) effectObj[i].SetActiveRecursively(false);
        yield return new WaitForSeconds(1);
    }

    public void doSendMe()
    {
        // Sent to all peers, so each remote copy of this player registers itself in its own
        // GUIControl.
        networkView.RPC("sendMe", RPCMode.All);
    }

    [RPC]
    public void sendMe()
    {
        if (!networkView.isMine)
        {
            GUIC = (GUIControl)GameObject.FindObjectOfType(typeof(GUIControl));
            GUIC.usePS = this;
        }
    }

    public void Update()
    {
        // Example: after suofang, shuzi is 20. Each frame it drops by 1 and the owner's textures
        // alternate between 0.666 and 0.333. On the frame after it reaches 0, the else branch sets
        // timeScale back to 1 and myColor restores the form's real offsets.
        if (shuzi > 0)
        {
            shuzi -= 1;
            zf *= -1;
            if (zf > 0)
            {
                if (networkView.isMine)
                {
                    rr.renderer.material.mainTextureOffset = new Vector2(0.333f, 0);
                    rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0.333f, 0);
                }
            }
            else
            {
                if (networkView.isMine)
                {
                    rr.renderer.material.mainTextureOffset = new Vector2(0.666f, 0);
                    rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0.666f, 0);
                }
            }
        }
        else
        {
            if (TimeScoreGai && networkView.isMine)
            {
                TimeScoreGai = false;
                Time.timeScale = 1;
                myColor();
            }
        }
        if (GUIControl.bossDie && networkView.isMine)
        {
            // The static flag is cleared right after the coroutine starts, so one boss death
            // starts one level-end sequence.
            StartCoroutine(guoguanBoss());
            GUIControl.bossDie = false;
        }
        if (BossYibianDie && networkView.isMine)
        {
            StartCoroutine(guoguanBossYiBian());
            BossYibianDie = false;
        }
    }

    public void myColor()
    {
        // Goes through myColorServer so that only the server rebroadcasts SmyColor. A client's
        // request still reaches the server because it is sent to All.
        networkView.RPC("myColorServer", RPCMode.All, PrivateStatus.playerStatusId);
    }

    [RPC]
    public void SmyEffect(int id, bool active)
    {
        effectObj[id].SetActiveRecursively(active);
    }

    [RPC]
    public void SmyColor(int i)
    {
        // Writes the static form id on every peer. While PlayerAttack.isbinghua is set, rrMaoZi
        // gets offset (0.333, 0.333) whatever the form is.
        playerStatusId = i;
        if (playerStatusId == 1)
        {
            rr.renderer.material.mainTextureOffset = new Vector2(0, 0);
            if (!PlayerAttack.isbinghua) rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0, 0); else rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0.333f, 0.333f);
        }
        else
        {
            if (playerStatusId == 2)
            {
                rr.renderer.material.mainTextureOffset = new Vector2(0.333f, 0);
                if (!PlayerAttack.isbinghua) rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0.333f, 0); else rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0.333f, 0.333f);
            }
            else
            {
                if (playerStatusId == 3)
                {
                    rr.renderer.material.mainTextureOffset = new Vector2(0.666f, 0);
                    if (!PlayerAttack.isbinghua) rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0.666f, 0); else rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0.333f, 0.333f);
                }
            }
        }
    }

    [RPC]
    public void myColorServer(int i)
    {
        // Only the server forwards the request, so each myColor call yields one SmyColor
        // broadcast.
        if (Network.isServer)
        {
            networkView.RPC("SmyColor", RPCMode.All, i);
        }
    }

    [RPC]
    public void Server()
    {
        if (Network.isServer) return;
    }

    public void binghua()
    {
        // Server-only entry point, and every peer then runs netbinghua. The 600 score is added
        // only on the owner, because addScore checks isMine.
        if (Network.isServer) networkView.RPC("netbinghua", RPCMode.All);
    }

    [RPC]
    public void netbinghua()
    {
        if (helpGUI.canHelp) helpGUI.xianshi = true;
        PlayerAttack.isbinghua = true;
        suofang(3);
        print("neng fa zi dan le");
        addScore(600);
    }

    public void lan()
    {
        if (Network.isServer) networkView.RPC("netlan", RPCMode.All);
    }

    [RPC]
    public void netlan()
    {
        // Extra life granted by the item; the owner persists the count so it survives scene reloads.
        playerNum++;
        if (networkView.isMine) PlayerPrefs.SetInt("PlayerNum", playerNum);
        // Runs on every peer, so each peer's copy of playerNum grows even though only the owner
        // saves it.
        GUIC.PlayerNumShow();
        if (MenuUIControl.isSound) audio.PlayOneShot(jiarenAudio);
        suofang(1);
    }

    public void baiping()
    {
        if (Network.isServer) networkView.RPC("netbaiping", RPCMode.All);
    }

    [RPC]
    public IEnumerator netbaiping()
    {
        // Form 1 values. DeadBai and the end of netxingxing use the same movement numbers.
        suofang(1);
        playerStatusId = 1;
        rigidbody.mass = 1;
        Pmove.max_walking_speed = 5;
        Pmove.max_running_speed = 11;
        Pmove.gain_move_speed = 9;
        Pmove.lose_move_speed = 14;
        Pmove.stopping_lose_move_speed = 17;
        Pjump.jump_strength = 12.8f;
        Pjump.air_control = 11;
        Pjump.jump_force = new Vector3(0, -6, 0);
        Playerdonghua.animation["Walk"].speed = 1;
        Playerdonghua.animation["Run"].speed = 1;
        rr.renderer.material.mainTextureOffset = new Vector2(0, 0);
        rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0, 0);
        // Every peer that runs this sends its own SmyEffect to All, so the same toggle can arrive
        // several times. Because the values repeat, the result is the same.
        networkView.RPC("SmyEffect", RPCMode.All, 0, false);
        networkView.RPC("SmyEffect", RPCMode.All, 1, false);
        print("chi bai ping");
        addZi("NORMAL");
        // The 0.25 second gap spawns the "NORMAL" text before the +600 score text.
        yield return new WaitForSeconds(0.25f);
        addScore(600);
    }

    public void DeadBai()
    {
        // Owner-only reset to form 1, called by netdie before its wait. Unlike netbaiping it also
        // clears isbinghua, and it starts no slow motion and adds no score.
        if (networkView.isMine)
        {
            playerStatusId = 1;
            rigidbody.mass = 1;
            PlayerAttack.isbinghua = false;
            Pmove.max_walking_speed = 5;
            Pmove.max_running_speed = 11;
            Pmove.gain_move_speed = 9;
            Pmove.lose_move_speed = 14;
            Pmove.stopping_lose_move_speed = 17;
            Pjump.jump_strength = 12.8f;
            Pjump.air_control = 11;
            Pjump.jump_force = new Vector3(0, -6, 0);
            Playerdonghua.animation["Walk"].speed = 1;
            Playerdonghua.animation["Run"].speed = 1;
            rr.renderer.material.mainTextureOffset = new Vector2(0, 0);
            rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0, 0);
            networkView.RPC("SmyEffect", RPCMode.All, 0, false);
            networkView.RPC("SmyEffect", RPCMode.All, 1, false);
        }
    }

    public void lv()
    {
        if (Network.isServer) networkView.RPC("netlv", RPCMode.All);
    }

    [RPC]
    public IEnumerator netlv()
    {
        suofang(2);
        playerStatusId = 2;
        // Form 2 is heavier (mass 1.5), with slower speeds and 0.6 animation speed, and its
        // jump_force is zero where form 1 uses (0, -6, 0).
        rigidbody.mass = 1.5f;
        Playerdonghua.animation["Walk"].speed = 0.6f;
        Playerdonghua.animation["Run"].speed = 0.6f;
        Pmove.max_walking_speed = 4;
        Pmove.max_running_speed = 8;
        Pmove.gain_move_speed = 6;
        Pmove.lose_move_speed = 4;
        Pmove.stopping_lose_move_speed = 7;
        Pjump.jump_strength = 10;
        Pjump.air_control = 4;
        Pjump.jump_force = new Vector3(0, 0, 0);
        rr.renderer.material.mainTextureOffset = new Vector2(0.333f, 0);
        rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0.333f, 0);
        networkView.RPC("SmyEffect", RPCMode.All, 0, true);
        networkView.RPC("SmyEffect", RPCMode.All, 1, false);
        print("bian bing tai");
        addZi("ICE");
        yield return new WaitForSeconds(0.25f);
        addScore(600);
    }

    public void hong()
    {
        if (Network.isServer) networkView.RPC("netHong", RPCMode.All);
    }

    [RPC]
    public IEnumerator netHong()
    {
        suofang(3);
        playerStatusId = 3;
        // Form 3 is lighter (mass 0.5), with high air_control (13) and an upward jump_force of (0,
        // 1, 0).
        rigidbody.mass = 0.5f;
        Pmove.max_walking_speed = 3;
        Pmove.max_running_speed = 6.5f;
        Pmove.gain_move_speed = 8;
        Pmove.lose_move_speed = 6;
        Pmove.stopping_lose_move_speed = 10;
        Pjump.jump_strength = 10;
        Pjump.air_control = 13;
        Pjump.jump_force = new Vector3(0, 1, 0);
        Playerdonghua.animation["Walk"].speed = 1.3f;
        Playerdonghua.animation["Run"].speed = 1.3f;
        rr.renderer.material.mainTextureOffset = new Vector2(0.666f, 0);
        rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0.666f, 0);
        networkView.RPC("SmyEffect", RPCMode.All, 1, true);
        networkView.RPC("SmyEffect", RPCMode.All, 0, false);
        addZi("GAS");
        yield return new WaitForSeconds(0.25f);
        addScore(600);
    }

    public void suofang(int i)
    {
        // Only the owner's time and countdown change, so slow motion is local to the player whose
        // instance this is.
        if (networkView.isMine)
        {
            TimeScoreGai = true;
            Time.timeScale = 0.1f;
            shuzi = 20;
        }
    }

    public void xingxing()
    {
        if (Network.isServer) networkView.RPC("netxingxing", RPCMode.All);
    }

    [RPC]
    public IEnumerator netxingxing()
    {
        // isWudi stays true for 30 seconds. Afterwards movement and jump values return to the
        // form-1 numbers whatever form was active, while jump_force stays at (0, -6, 0).
        suofang(4);
        Pmove.max_walking_speed = 7;
        Pmove.max_running_speed = 13;
        Pmove.gain_move_speed = 10;
        Pmove.lose_move_speed = 15;
        Pmove.stopping_lose_move_speed = 16;
        Pjump.jump_strength = 14;
        Pjump.air_control = 8;
        Pjump.jump_force = new Vector3(0, -6, 0);
        isWudi = true;
        networkView.RPC("SmyEffect", RPCMode.All, 3, true);
        yield return new WaitForSeconds(30);
        networkView.RPC("SmyEffect", RPCMode.All, 3, false);
        Pmove.max_walking_speed = 5;
        Pmove.max_running_speed = 11;
        Pmove.gain_move_speed = 9;
        Pmove.lose_move_speed = 14;
        Pmove.stopping_lose_move_speed = 17;
        Pjump.jump_strength = 12.8f;
        Pjump.air_control = 11;
        isWudi = false;
        addScore(600);
    }

    public void dajinbi()
    {
        if (networkView.isMine)
        {
            // A large coin gives 10 coins and 1000 score, and a small one gives 1 coin and 100
            // score.
            StartCoroutine(addJinbi(10));
            addScore(1000);
        }
    }

    public void xiaojinbi()
    {
        if (networkView.isMine)
        {
            StartCoroutine(addJinbi(1));
            addScore(100);
        }
    }

    public IEnumerator addJinbi(int i)
    {
        if (networkView.isMine)
        {
            // Example: 95 coins plus 10 gives 105, so the count becomes 5 and one life is added.
            // The subtraction runs once, so an increase of 100 or less leaves the count below 100.
            jinbi += i;
            if (jinbi >= 100)
            {
                jinbi -= 100;
                playerNum++;
                PlayerPrefs.SetInt("PlayerNum", playerNum);
                GUIC.PlayerNumShow();
                if (MenuUIControl.isSound) audio.PlayOneShot(jiarenAudio);
                // When a life is gained, saving jinbi and refreshing the GUI wait for the jingle's
                // length, while PlayerNum is saved at once.
                yield return new WaitForSeconds(jiarenAudio.length);
            }
            PlayerPrefs.SetInt("jinbi", jinbi);
            GUIC.shouScore();
            // Broadcasts both counters so every peer's usejinbi and usescore follow the owner.
            networkView.RPC("AddRPCnum", RPCMode.All, jinbi, score);
        }
    }

    public void addScore(int i)
    {
        if (networkView.isMine)
        {
            score += i;
            PlayerPrefs.SetInt("score", score);
            // The popup text is the added amount, for example "600".
            EffectFontP.StartCoroutine(EffectFontP.SpawnEffect(0, this.transform, i.ToString()));
            GUIC.shouScore();
            // Sends both counters because AddRPCnum overwrites usejinbi and usescore together.
            networkView.RPC("AddRPCnum", RPCMode.All, jinbi, score);
        }
    }

    /// <summary>
    /// Sent by EnemyDamage when this player stomps an enemy; credits the player with that score.
    /// </summary>
    public void caiguai(int i)
    {
        addScore(i);
    }

    public void addZi(string text)
    {
        // Owner-only popup, using the same effect slot 0 as score numbers.
        if (networkView.isMine) EffectFontP.StartCoroutine(EffectFontP.SpawnEffect(0, this.transform, text));
    }

    [RPC]
    public void AddRPCnum(int jin, int sco)
    {
        // Runs on every peer, including the owner.
        usescore = sco;
        usejinbi = jin;
    }

    public void hitHuoqiu()
    {
        if (Network.isServer) networkView.RPC("netHitHuoqiu", RPCMode.All);
    }

    [RPC]
    public void netHitHuoqiu()
    {
        suofang(3);
        playerStatusId = 3;
        rigidbody.mass = 0.5f;
        Pmove.max_walking_speed = 3;
        Pmove.max_running_speed = 6.5f;
        Pmove.gain_move_speed = 8;
        Pmove.lose_move_speed = 6;
        Pmove.stopping_lose_move_speed = 10;
        Pjump.jump_strength = 10;
        Pjump.air_control = 13;
        Pjump.jump_force = new Vector3(0, 1, 0);
        Playerdonghua.animation["Walk"].speed = 1.3f;
        Playerdonghua.animation["Run"].speed = 1.3f;
        rr.renderer.material.mainTextureOffset = new Vector2(0.666f, 0);
        rrMaoZi.renderer.material.mainTextureOffset = new Vector2(0.666f, 0);
        networkView.RPC("SmyEffect", RPCMode.All, 1, true);
        networkView.RPC("SmyEffect", RPCMode.All, 0, false);
        // In levels 11 and 16, beHit(0) follows. For a player at x = 12, 0 > 12 is false, so the
        // push is hitTiao(3, 3). Unless isbinghua is set, the hit also kills.
        if (Application.loadedLevel == 11 || Application.loadedLevel == 16) beHit(0);
    }

    public void hitBingqiu()
    {
        // Routes through the same server-only broadcast as the form-2 pickup.
        if (Network.isServer) lv();
    }

    public IEnumerator yun()
    {
        // Skipped unless this is the owner's instance and Pjump.jumped is 0. isYun then stays true
        // for 3 seconds while effect 2 shows.
        if (networkView.isMine && Pjump.jumped == 0)
        {
            isYun = true;
            ani3D.play_animation("yun");
            networkView.RPC("SmyEffect", RPCMode.All, 2, true);
            yield return new WaitForSeconds(3);
            networkView.RPC("SmyEffect", RPCMode.All, 2, false);
            isYun = false;
        }
    }

    public AudioClip yaoqi;
    public AudioClip audioShengLi;

    public IEnumerator Flag()
    {
        guoguan = true;
        isYun = true;
        ani3D.play_animation("flag");
        // With no joyShi the coroutine stops after the animation, so the joystick, sounds and
        // audios.myCanPlay are left unchanged.
        if (joyShi == null) yield break;
        joyShi.SetActiveRecursively(false);
        Joy.gameObject.SetActiveRecursively(false);
        if (MenuUIControl.isSound)
        {
            audio.PlayOneShot(yaoqi);
            // With sound on, the two clips are 1.5 seconds apart. With sound off there is no wait.
            yield return new WaitForSeconds(1.5f);
            audio.PlayOneShot(audioShengLi);
        }
        audios.myCanPlay = false;
    }

    public void guoguanMen()
    {
        // Immediate level end with no delays or null checks, so joyShi and Joy must still exist.
        guoguan = true;
        isYun = true;
        ani3D.play_animation("guoguan");
        joyShi.SetActiveRecursively(false);
        Joy.gameObject.SetActiveRecursively(false);
    }

    public IEnumerator guoguanBoss()
    {
        guoguan = true;
        isYun = true;
        joyShi.SetActiveRecursively(false);
        Joy.gameObject.SetActiveRecursively(false);
        // Timeline: animation at 1.5 seconds, doWuding at 7.5 seconds, then GUIC.guoguan at 10.5
        // seconds.
        yield return new WaitForSeconds(1.5f);
        ani3D.play_animation("guoguan");
        yield return new WaitForSeconds(6);
        GUIC.doWuding();
        yield return new WaitForSeconds(3);
        GUIC.StartCoroutine(GUIC.guoguan());
    }

    public IEnumerator guoguanBossYiBian()
    {
        guoguan = true;
        isYun = true;
        joyShi.SetActiveRecursively(false);
        Joy.gameObject.SetActiveRecursively(false);
        // A shorter boss ending: animation at 1.5 seconds and GUIC.guoguan at 4.5 seconds, with no
        // doWuding.
        yield return new WaitForSeconds(1.5f);
        ani3D.play_animation("guoguan");
        yield return new WaitForSeconds(3);
        GUIC.StartCoroutine(GUIC.guoguan());
    }

    public void doNetGuoGuan()
    {
        networkView.RPC("NetGuoGuan", RPCMode.All);
    }

    [RPC]
    public void NetGuoGuan()
    {
        // Every peer receives this, but only the owner acts. The null checks let it run after
        // parts of the scene are gone.
        if (networkView.isMine)
        {
            joyBack();
            isYun = true;
            if (ani3D != null) ani3D.play_animation("guoguan");
            if (joyShi != null) joyShi.SetActiveRecursively(false);
            if (Joy != null) Joy.gameObject.SetActiveRecursively(false);
            if (GUIC != null) GUIC.StartCoroutine(GUIC.guoguan());
        }
    }

    /// <summary>
    /// attackerX is the attacker's x position; knockback pushes away from it. Invincibility only
    /// suppresses the knockback. A hit while isbinghua is set just drops that state, otherwise it kills, even
    /// when isWudi is true.
    /// </summary>
    public void beHit(float attackerX)
    {
        if (networkView.isMine)
        {
            if (!isWudi)
            {
                // Example: an attacker at x = 10 and a player at x = 8 gives hitTiao(-3, 3), a
                // push toward negative x.
                if (attackerX > transform.position.x) Pmove.hitTiao(-3, 3); else Pmove.hitTiao(3, 3);
            }
            if (PlayerAttack.isbinghua)
            {
                print("bian pu tong");
                if (MenuUIControl.isSound) audio.PlayOneShot(putongAudio);
                // This branch only drops isbinghua and slows time, with no death and no form
                // change.
                suofang(5);
                PlayerAttack.isbinghua = false;
            }
            else die();
        }
    }

    public void die()
    {
        // Only the owner sends it. Remote copies that receive netdie destroy their own GameObject.
        if (networkView.isMine) networkView.RPC("netdie", RPCMode.All);
    }

    [RPC]
    public IEnumerator netdie()
    {
        if (networkView.isMine)
        {
            if (!isDead)
            {
                // The static flag blocks re-entry until the 2 second wait ends.
                isDead = true;
                ani3D.play_animation("die");
                print("si le");
                DeadBai();
                yield return new WaitForSeconds(2);
                isDead = false;
                // Example: with 1 life, it drops to 0 and the scene reloads. The next death finds
                // 0 lives and loads level 2 without decrementing.
                if (playerNum > 0)
                {
                    playerNum--;
                    PlayerPrefs.SetInt("PlayerNum", playerNum);
                    if (!MenuUIControl.isOnline)
                    {
                        // Offline, level 11 returns to 6, level 16 returns to 15, and any other
                        // level reloads itself. Online play always loads level 2.
                        if (Application.loadedLevel == 11)
                        {
                            GUIC.JoyBackMenu();
                            Application.LoadLevel(6);
                        }
                        else
                        {
                            if (Application.loadedLevel == 16)
                            {
                                GUIC.JoyBackMenu();
                                Application.LoadLevel(15);
                            }
                            else
                            {
                                GUIC.JoyBackMenu();
                                Application.LoadLevel(Application.loadedLevel);
                            }
                        }
                    }
                    else
                    {
                        Application.LoadLevel(2);
                    }
                }
                else
                {
                    GUIC.JoyBackMenu();
                    Application.LoadLevel(2);
                }
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void GetJinbi(int num)
    {
        if (networkView.isMine)
        {
            // Adds coins directly, without the 100-coin life rollover or the AddRPCnum broadcast
            // that addJinbi does.
            jinbi += num;
            PlayerPrefs.SetInt("jinbi", jinbi);
            GUIC.shouScore();
        }
    }

    public void OnCollisionEnter(Collision collisionInfo)
    {
        // GUIC is assigned in Start, so collisions before that are ignored.
        if (GUIC == null) return;
        if (!GUIC.isGuoGuan)
        {
            if (guoguan)
            {
                // After the level end has begun, the first collision caps running speed at 3 and
                // starts walk.
                if (!PlayGuoguan)
                {
                    PlayGuoguan = true;
                    Pmove.max_running_speed = 3;
                    StartCoroutine(walk());
                }
                joyBack();
            }
            if (collisionInfo.gameObject.tag == "flag")
            {
                Vector3 velocity = Pmove.rigidbody.velocity;
                // Sets a small upward y velocity of 0.3, keeping x and z, when the player reaches
                // the flag.
                velocity.y = 0.3f;
                Pmove.rigidbody.velocity = velocity;
                flag = collisionInfo.gameObject;
                // Static, so the flag state is shared by all instances. The owner clears it again
                // in Start.
                flagfall = true;
                StartCoroutine(Flag());
                joyBack();
            }
            if (collisionInfo.gameObject.tag == "guoguan")
            {
                GUIC.StartCoroutine(GUIC.guoguan());
                joyBack();
            }
        }
    }

    public static bool flagfall = false;
    private bool xiashui;
    public AudioClip xiashuiAudio;

    public void OnTriggerStay(Collider other)
    {
        // Offline only, once per instance (xiashui), not after SpawnPrefab1.point2 is set, and
        // only while the player stays in a "xiashuiguan" trigger with the XiaDun animation
        // playing.
        if (!MenuUIControl.isOnline && !xiashui && !SpawnPrefab1.point2 && other.tag == "xiashuiguan" && Playerdonghua.animation.IsPlaying("XiaDun"))
        {
            // Making the player's collider a trigger lets it pass through solid geometry during
            // the one second before the scene changes.
            collider.isTrigger = true;
            xiashui = true;
            if (MenuUIControl.isSound) audio.PlayOneShot(xiashuiAudio);
            StartCoroutine(goShuiGuan());
            print("xia qu");
        }
    }

    public IEnumerator goShuiGuan()
    {
        joyBack();
        yield return new WaitForSeconds(1);
        // The current level is stored in the static backID so that backShuiGuan can return to it
        // after the other scene loads.
        backID = Application.loadedLevel;
        GUIC.JoyBackMenu();
        Application.LoadLevel(GUIC.xiashuiguanID);
    }

    public IEnumerator backShuiGuan()
    {
        joyBack();
        yield return new WaitForSeconds(1);
        // point2 is set before the reload, and OnTriggerStay then refuses a second pipe entry.
        SpawnPrefab1.point2 = true;
        GUIC.JoyBackMenu();
        Application.LoadLevel(backID);
    }

    public static int backID;
    private Joystickss js;

    public void joyBack()
    {
        // Searches the scene on every call, so it still works after a scene load replaces the
        // joystick.
        js = (Joystickss)GameObject.FindObjectOfType(typeof(Joystickss));
        if (js != null) js.back();
    }

    public IEnumerator walk()
    {
        while (true)
        {
            // Polls once per frame. Once the guoguan animation is no longer playing, it hides the
            // flag, plays Walk, clears isYun and detaches flagT. The loop ends only when flag is
            // null.
            if (!Playerdonghua.animation.IsPlaying("guoguan"))
            {
                if (flag == null) yield break;
                flag.active = false;
                ani3D.play_animation("Walk");
                isYun = false;
                if (flagT != null) flagT.parent = null;
            }
            yield return null;
        }
    }

    private bool playGG;
    private bool yici;

    public void OnTriggerEnter(Collider other)
    {
        // Touching a "DeadCube" trigger calls die, which ends up in the owner-only netdie.
        if (other.tag == "DeadCube") die();
        // playGG and yici make the animation and the flag parenting each happen once per instance.
        if (!playGG && other.tag == "ggAni")
        {
            ani3D.play_animation("guoguan");
            playGG = true;
        }
        if (other.tag == "qizhi" && !yici)
        {
            flagT = other.gameObject.transform;
            // Parenting makes the flag object move with the player until walk sets its parent back
            // to null.
            flagT.parent = this.transform;
            yici = true;
        }
    }
}
