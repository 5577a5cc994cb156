/*
 * Restores saved music, shadow and resolution choices at Start and mirrors them into
 * ProgressManager. Update then toggles them when their 3D objects are clicked, matched by collider
 * name or tag. Resolution cycles through three presets in ProgressManager.screenReses, and the
 * active preset's label scales up while the others shrink. On first run, with no stored choice, a
 * preset is picked from system memory size. The same clicks open four external links, and
 * decorative sun transforms spin and bob.
 */
using UnityEngine;

public class Settings : MonoBehaviour {

    private Animator anim;

    public Transform[] suns;

    public Light light;

    public AudioListener listener;

    public AudioSource radioPlayer;

    /// <summary>
    /// These defaults match the PlayerPrefs default of 1, meaning on.
    /// </summary>
    bool Music = true;
    bool Shadow = true;

    MenuUIManager menuUI;

    public Transform[] resTexts;
    /// <summary>
    /// An index from 0 to 2 into screenReses. 11 is read only as the "nothing stored" default.
    /// </summary>
    int resId;

    float f;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();

        menuUI = GameObject.FindGameObjectWithTag("UI").GetComponent<MenuUIManager>();

        RestoreSettings();
    }
	
    void RestoreSettings() {
        int musicOn = PlayerPrefs.GetInt("Music", 1);

        if (musicOn == 1) {
            Music = true;
        } else {
            Music = false;
        }

        int shadowOn = PlayerPrefs.GetInt("Shadow", 1);

        if (shadowOn == 1) {
            Shadow = true;
        }
        else {
            Shadow = false;
        }

        // Only the off states are applied here. The on state is left as the scene already has it.
        if (!Music) {
            anim.SetTrigger("RadioOff");
            radioPlayer.Stop();
        }
        if (!Shadow) {
            anim.SetTrigger("ShadowOff");
            light.shadows = LightShadows.None;
        }

        ProgressManager.progress.IsMusicOn = Music;
        ProgressManager.progress.IsShadowOn = Shadow;

        // The memory-based pick below is not saved, so it repeats at every start until
        // TogglePixels stores a choice.
        resId = PlayerPrefs.GetInt("resolution", 11);

        if(resId == 11) {
            // systemMemorySize is in megabytes, and integer division gives whole gigabytes. 1500
            // gives 1 and preset 0, 2500 gives 2 and preset 1, and 4000 gives 4 and preset 2.
            int memory = SystemInfo.systemMemorySize / 1000;
            if (memory < 2) {
                Screen.SetResolution((int)ProgressManager.progress.screenReses[0].x, (int)ProgressManager.progress.screenReses[0].y, true);
                resId = 0;
            }else if (memory < 3) {
                Screen.SetResolution((int)ProgressManager.progress.screenReses[1].x, (int)ProgressManager.progress.screenReses[1].y, true);
                resId = 1;
            } else {
                Screen.SetResolution((int)ProgressManager.progress.screenReses[2].x, (int)ProgressManager.progress.screenReses[2].y, true);
                resId = 2;
            }
        } else {
            Screen.SetResolution((int)ProgressManager.progress.screenReses[resId].x, (int)ProgressManager.progress.screenReses[resId].y, true);
        }

    }


    // Update is called once per frame
    void Update () {
        if (Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit)) {
                string nm = hit.collider.name;
                if (nm == "Radio") {
                    ToggleMusic();
                    menuUI.Click_Settings();
                } else if (hit.collider.tag == "Shadow") {
                    ToggleShadow();
                    menuUI.Click_Settings();
                } else if (hit.collider.tag == "Pixels") {
                    TogglePixels();
                    menuUI.Click_Settings();
                } else if (nm == "Facebook") {
                    OpenSocialLinks(1);
                    menuUI.Click_Settings();
                } else if (nm == "Twitter") {
                    OpenSocialLinks(2);
                    menuUI.Click_Settings();
                } else if (nm == "Youtube") {
                    OpenSocialLinks(3);
                    menuUI.Click_Settings();
                } else if (nm == "Instagram") {
                    OpenSocialLinks(4);
                    menuUI.Click_Settings();
                }
            }
        }

        RotateSuns();

        // resTexts needs at least three entries. Only the label for resId grows toward full size,
        // while the others shrink to zero.
        for(int i = 0; i < 3; i++) {
            if(i == resId) {
                resTexts[i].localScale = Vector3.Lerp(resTexts[i].localScale,Vector3.one, Time.deltaTime * 10);
            } else {
                resTexts[i].localScale = Vector3.Lerp(resTexts[i].localScale, Vector3.zero, Time.deltaTime * 10);
            }
        }
    }

    void ToggleMusic() {

        if (Music) {
            Music = !Music;
            anim.SetTrigger("RadioOff");
            // Pause, unlike the Stop used in RestoreSettings, keeps the playback position for when
            // music is turned back on.
            radioPlayer.Pause();
           
            PlayerPrefs.SetInt("Music", 0);
            ProgressManager.progress.IsMusicOn = Music;
        } else {
            Music = !Music;
            anim.SetTrigger("RadioOn");
            radioPlayer.Play();
            PlayerPrefs.SetInt("Music", 1);
            ProgressManager.progress.IsMusicOn = Music;
        }
    }

    void ToggleShadow() {
        if (Shadow) {
            Shadow = !Shadow;
            anim.SetTrigger("ShadowOff");
            light.shadows = LightShadows.None;
            PlayerPrefs.SetInt("Shadow", 0);
            ProgressManager.progress.IsShadowOn = Shadow;
        } else {
            Shadow = !Shadow;
            anim.SetTrigger("ShadowOn");

            // Turning shadows back on always sets hard shadows, whatever type the light had at
            // first.
            light.shadows = LightShadows.Hard;
            PlayerPrefs.SetInt("Shadow", 1);
            ProgressManager.progress.IsShadowOn = Shadow;
        }
    }

    void TogglePixels() {

        // Cycles through the presets 0, 1, 2 and back to 0, applies the preset, then saves it.
        resId += 1;
        if (resId > 2) {
            resId = 0;
        }
        Screen.SetResolution((int)ProgressManager.progress.screenReses[resId].x, (int)ProgressManager.progress.screenReses[resId].y, true);
        PlayerPrefs.SetInt("resolution", resId);
    }

    /// <summary>
    /// Indices 1 to 4 each map to one external link. Any other value does nothing.
    /// </summary>
    void OpenSocialLinks(int i) {
        if (i == 1) {
            Application.OpenURL("https://facebook.example/studio");
        } else if (i == 2) {
            Application.OpenURL("https://twitter.example/studio");
        } else if (i == 3) {
            Application.OpenURL("https://youtube.example/studio");
        } else if (i == 4) {
            Application.OpenURL("https://instagram.example/studio");
        }
    }

    void RotateSuns() {
        foreach (Transform s in suns) {
            s.Rotate(new Vector3(0, 1, 0.5f) * Time.deltaTime * 4);
            // All suns share one phase, f, and each one's local x and z are reset to 0 every
            // frame.
            s.localPosition = new Vector3(0, Mathf.Sin(f) * 0.05f, 0);
        }

        // f grows 0.5 per second, so the 0.05-unit bob repeats about every 12.6 seconds.
        f += 0.5f * Time.deltaTime;
    }
}
