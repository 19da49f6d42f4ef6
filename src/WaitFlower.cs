/*
 * Shows a waiting indicator. begin enables the input collider at once but reveals the flower
 * animation only if the wait lasts past 0.3 seconds, and close hides it again. A separate lock
 * collider can be raised and lowered. An action passed to WaitLockFinished runs in Update on the
 * first frame the lock is down. get_single finds the scene's instance lazily.
 */
using UnityEngine;

public class WaitFlower : MonoBehaviour {
    public enum WaitType {
        FLOWER = 0,
        BAR = 1,
        FULL = 2,
    }

    const float mc_speed = -10;
    const float mc_show_time = 0.3f;
    System.Action del;

    static WaitFlower instance = null;

    private bool m_show = true;
    /// <summary>
    /// -1 means no reveal is pending; begin sets it to mc_show_time.
    /// </summary>
    private float m_show_tick = -1; 

    public static WaitFlower get_single()
    {
        // Searched only while nothing usable is cached; a destroyed instance tests false here, so
        // it is searched for again.
        if (!instance){
            instance = FindObjectOfType(typeof(WaitFlower)) as WaitFlower;
            if (!instance)
                Debug.LogError("There needs to be one active test script on a WaitFlowerController in your scene.");
        }

        return instance;
    }

    bool m_active = false;
    public UIAnimation m_flower;
    public UISprite flower_back;
    public UILabel flower_label;
    public UISprite flower_sprite;

    public BoxCollider bCollider;
    public BoxCollider lockCollider;

    void Awake(){

    }

    void OnEnable(){
        // Places the indicator at z -450 each time it is enabled.
        this.transform.localPosition = new Vector3(0, 0, -450);
    }

    void Start(){
    }
    
    void Update(){
        if (m_active){
            if (m_show_tick > 0){
                m_show_tick -= Time.deltaTime;
                if (m_show_tick <= 0){
                    m_show_tick = -1;
                    // With set_show(false), the delay still ends but nothing is revealed, leaving
                    // only the collider active.
                    if (m_show){
                        m_flower.Show();
                        m_flower.Contineu();

                        flower_sprite.enabled =
                        flower_label.enabled =
                        flower_back.enabled = true;
                    }
                }
            }
        }
        // Checked every frame even while inactive. The action runs once and is cleared, and a
        // later WaitLockFinished call before unlocking replaces it.
        if (del != null){
            if(!lockCollider.enabled){
                del();
                del = null;
            }
        }
    }

    public void begin()
    {
        m_active = true;
        this.bCollider.enabled = true;
        // If close comes first, m_active turns false and the pending reveal never happens.
        m_show_tick = mc_show_time;
    }

    public void close()
    {
        m_active = false;
        this.bCollider.enabled = false;
        m_flower.Stop();
        m_flower.Hide();
        flower_back.enabled = flower_label.enabled = false;
    }
    
    public void set_show(bool _show){
        m_show = _show;
    }

    public void begin_lock(){
        this.lockCollider.enabled = true;
    }

    public bool is_locked(){
        return lockCollider.enabled;
    }

    public void end_lock(){
        this.lockCollider.enabled = false;
    }

    public bool is_active(){
        return m_active;
    }
    
    public void WaitLockFinished(System.Action action){
        del = action;
    }
}
