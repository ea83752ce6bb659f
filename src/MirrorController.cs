using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class MirrorController : MonoBehaviour
{
    public LayerMask mask;
    public GameObject[] beams;
    public GameObject[] beam_tracers;
    public GameObject impactLight;
    
    private bool casting;
    private bool past_casting;

    public string direction;    // interactable == true
    public Sprite[] interactable;   // must set during inspectors

    public Sprite[] uninteractable; // does not need to be set during inspectors

    private int current_beam;
    public int mirrorAngle;
    public float distance = 1000f;

    // for mirror spriteSwap
    public Light2D light; // this isn't necessary right now
    private MirrorSpriteSwap sprite_swap;
    private SpriteRenderer renderer;
    public bool placed = true;

    // setting up assist_mode from GameController
    [HideInInspector]
    public bool assist_mode; 

    private void Awake() {
        // Cached in Awake so ChangeSprite can run from any Start, including this one.
        renderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        sprite_swap = GetComponent<MirrorSpriteSwap>();
        
        mirrorAngle = SelectBeam() + 1;

        // Needs an object tagged GameController with a GameController component. Assist mode is
        // copied from show_tutorial here.
        assist_mode = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().show_tutorial;

        ChangeSprite(false);
        impactLight.transform.position = new Vector3(100f, 100f, 100f);
        // beams and beam_tracers must each hold eight entries in SelectBeam order.
        for (int i = 0; i <= 7; i++) {
            beams[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    // FixedUpdate occurs every 0.02 seconds so that a light beam will be always casting
    // until something changes
    void FixedUpdate() {
        // check if beam was casting past frame to indicate a beam has been turned off
        if (!casting){
            // casting is only set true in CastBeam, so past_casting drops to false only after a
            // whole step without a cast. CastBeam uses this to log the beam starting once.
            past_casting = false;
        }

        // Unity runs trigger callbacks after FixedUpdate in each physics step, so this reset and
        // the teardown below run first and OnTriggerStay2D then relights the beam. A beam stays on
        // only while something keeps calling CastBeam every step.
        casting = false;

        // current_beam still holds the index cast during the previous step, because it is only
        // reset to -1 at the end of this method.
        if (assist_mode){
             if (placed && current_beam != -1) {
                 for (int i = 0; i <= 7; i++){
                    beam_tracers[i].SetActive(false);
                }
                Light2Diagonals();
            } else if (placed && current_beam == -1){
                for (int i = 0; i <= 7; i++){
                    beam_tracers[i].SetActive(false);
                }

                Light2Diagonals();
            } else if (!placed) {
                AssitModeAll();
            }
        } else { // Non-assist mode

            if (placed && current_beam == -1) {
                // turn off all beam tracers
                for (int i = 0; i <= 7; i++){
                    beam_tracers[i].SetActive(false);
                }
                // Outside assist mode, a placed mirror that cast nothing in the previous step
                // shows only a faint tracer for its facing direction.
                beam_tracers[SelectBeam()].SetActive(true);
                beam_tracers[SelectBeam()].GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0.3f);
            }
            
            // if it is not placed then just turn off all of the beams
            else {
                for (int i = 0; i <= 7; i++){
                    beam_tracers[i].SetActive(false);
                }
            }
        }

        // if mirror is not currently casting a beam, turn off all beams
        // this occurs when something changes (mirror rotation, something is blocking the beam, mirror is destroyed, etc)
        if (current_beam != -1) { // mirror is currently casting a beam
            // turn off beam
            beams[current_beam].SetActive(false);
            // The impact light is parked at (100, 100, 100) whenever no beam is lit, as Start also
            // does.
            impactLight.transform.position = new Vector3(100f, 100f, 100f);
            current_beam = -1;
        }
    }

    void AssitModeAll() {
        

        int selected_beam = SelectBeam();
        for (int i = 0; i <= 7; i++) {
            
            
            beam_tracers[i].SetActive(true);
            // this is here because the beam tracer will auto set the beam to full opacity upon activation
            int dist = Mathf.Abs(i - selected_beam);

            if (dist == 0) {
                Color current_color = beam_tracers[i].GetComponent<UnityEngine.UI.Image>().color;
                current_color.a = 0.7f;
                beam_tracers[i].GetComponent<UnityEngine.UI.Image>().color = current_color;
            } else if (dist == 1 || dist == 7) {
                Color current_color = beam_tracers[i].GetComponent<UnityEngine.UI.Image>().color;
                current_color.a = 0.4f;
                beam_tracers[i].GetComponent<UnityEngine.UI.Image>().color = current_color;
            } else if (dist == 2 || dist == 6) {
                Color current_color = beam_tracers[i].GetComponent<UnityEngine.UI.Image>().color;
                current_color.a = 0.2f;
                beam_tracers[i].GetComponent<UnityEngine.UI.Image>().color = current_color;
            } else if (dist == 3 || dist == 4 || dist == 5) {
                Color current_color = beam_tracers[i].GetComponent<UnityEngine.UI.Image>().color;
                current_color.a = 0.1f;
                beam_tracers[i].GetComponent<UnityEngine.UI.Image>().color = current_color;
            }

        }

        // Hides the tracer under the beam cast in the previous step.
        if (current_beam != -1) {
            beam_tracers[current_beam].SetActive(false);
        }
        
    }

    // this function is a little extra, but might help for tutorial to see the two other possible angle they can turn
    // this function will light up the current beam tracer and the two tracers on either side of it
    void Light2Diagonals() {
        int selected_beam;
        // While a beam is lit, its own tracer is hidden and only its two neighbours show.
        // Otherwise the facing direction is shown at half opacity.
        if (current_beam != -1) {
            selected_beam = current_beam;
            beam_tracers[current_beam].SetActive(false);
        } else {
            selected_beam = SelectBeam();
            beam_tracers[selected_beam].SetActive(true);
            beam_tracers[selected_beam].GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.50f);
        }
        
        // need to make sure the array doesn't go out of bounds
        int lighting_1;
        int lighting_2;
        // Neighbours wrap around the eight directions: 0 pairs with 7 and 1, and 7 pairs with 6
        // and 0.
        if (selected_beam == 0) {
            lighting_1 = 7;
            lighting_2 = 1;
        } else if (selected_beam == 7) {
            lighting_1 = 6;
            lighting_2 = 0;
        } else {
            lighting_1 = selected_beam - 1;
            lighting_2 = selected_beam + 1;
        }

        beam_tracers[lighting_1].SetActive(true);
        beam_tracers[lighting_1].GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.35f);
        beam_tracers[lighting_2].SetActive(true);
        beam_tracers[lighting_2].GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.35f);
    }

    /// <summary>
    /// Casts the beam for the current direction, chains to a mirror or lights a plant at the
    /// nearest hit, and sizes the beam image to the hit distance. It must run every physics step to
    /// keep the beam on.
    /// </summary>
    public void CastBeam() {
        
        // only plays sound once when beam is cast
        // this is just a bandaid, because this is called on update, this method always gets called regardless of a beam hitting something
        if (!past_casting){
           Debug.Log("Play Beam Sound");
        }

        casting = true; // flag for casting beam
        past_casting = true;

        
        
        int index = SelectBeam(); // selects beam index in the beams array

        Vector3 sprite_rotation_direction = GetDirection(index); // normalized vector for raycast based on which direction the beam should be cast

        // Set before the raycast so that a mirror this beam chains back to sees current_beam != -1
        // and does not cast again. Two mirrors facing each other stop after one round instead of
        // recursing.
        current_beam = index;

        // shoot a ray to find hit objects within a beam's path
        RaycastHit2D[] hitAll = Physics2D.RaycastAll(transform.position, sprite_rotation_direction, 256f, mask);

        // RaycastAll returns hits ordered by distance, so hitAll[0] is the nearest object and
        // hitAll[1] is the one behind it.
        if (hitAll.Length != 0) {
            // light another mirror
            // lighting another mirror is the only option that would not have to consider hitting glass first
            // if the first thing it hits another mirror, well it will consider the glass or plant as indirectly hit
            if (hitAll[0].collider.gameObject.tag == "Mirror") {
                // The tagged collider sits on a child, so the controller is read from its parent.
                MirrorController mirror_with_beam = hitAll[0].collider.gameObject.transform.parent.gameObject.GetComponent<MirrorController>();
                // if mirror was already casting beam, then do not need to reapply current casting beam
                if (mirror_with_beam.current_beam == -1) {
                    mirror_with_beam.CastBeam();
                }
            }
            // light a plant
            else if (hitAll[0].collider.gameObject.tag == "Plant") {
                PlantController plant = hitAll[0].collider.gameObject.transform.parent.gameObject.GetComponent<PlantController>();
                plant.BeingLit();
                plant.mirror_lit = true;
            }
            
            // if the first object the beam hits is a glass window
            // then raycast from the glass should hit terrain (second raycast), if hit a plant, then light up the plant
            if (hitAll[0].collider.gameObject.tag == "Glass" && hitAll.Length > 1) {
                // Glass is the only thing the beam is traced past, and only the one object
                // directly behind it is checked.
                if (hitAll[1].collider.tag == "Plant") {
                    PlantController plant = hitAll[1].collider.gameObject.transform.parent.gameObject.GetComponent<PlantController>();
                    plant.BeingLit();
                    plant.mirror_lit = true;
                }

                // information to beam -- 0 is up, 1 is right diag, 2 is right, 3 is down right diag, 4 is down, 5 is down left diag, 6 is left, 7 is left up diag
                // if it hits a plant mid diagonal, then calculate the distance
                // distance for bounded box - left -> down 1.73328 and up -> left up diagonal 1.46505
                // for sprite view - left -> down 6.4537 and up -> left up 6.9187

                Debug.Log("Beam going through window");

                if (index % 2 == 0){
                    // Distance times 32 gives sprite pixels. Left/Right beams divide by 365 and
                    // Up/Down by 190, so a Right hit at 5 units fills 160/365 ≈ 0.44 and an Up hit
                    // fills 160/190 ≈ 0.84. Image.fillAmount clamps to 0..1, so farther hits draw
                    // the full beam.
                    float distance_added_length = hitAll[1].distance*32f;
                    float fill_amount = 0f;
                    if (index == 2 || index == 6){
                        fill_amount = distance_added_length/365f;
                    }else{
                        fill_amount = distance_added_length/190f;
                    }
                    
                    // point is a Vector2, so the light is placed at z = 0.
                    impactLight.transform.position = hitAll[1].point; // place a light
                    // our sprites are now huge, so we need to take the distance * by 32 to get the right scale (Unity itself calculates the right distance apparently)
                    // based on sprite, we need to add a bit more distance to the beam because of pixel size gap, outside of wall, each index value of beam has a value of 365 (horizontal/vertical) or 190 (diagonal) pixels
                    beams[index].SetActive(true);
                    beams[index].GetComponent<UnityEngine.UI.Image>().fillAmount = fill_amount;
                }else{
                    // Diagonals scale by sin 45° (about 0.707), divide by 265 and add 0.05. A hit
                    // at 5 units gives 5*32*0.707/265 + 0.05 ≈ 0.48.
                    float distance_added_length = hitAll[1].distance*32f*Mathf.Sin((float)System.Math.PI/4)/265f;  // math to grab the pixel distance correctly
                    impactLight.transform.position = hitAll[1].point; // place a light
                    beams[index].SetActive(true);
                    distance_added_length += 0.05f;
                    beams[index].GetComponent<UnityEngine.UI.Image>().fillAmount = distance_added_length;
                }
                
                
            }
            // if the first object the beam hits is a glass window
            // then raycast from the glass should hit terrain (second raycast), if wall light terrain
            else if (hitAll[0].collider.gameObject.tag == "Glass" && hitAll.Length == 1){
                // Glass with nothing behind it within range gives a full-length beam.
                beams[index].SetActive(true);
                beams[index].GetComponent<UnityEngine.UI.Image>().fillAmount = 1f;
            }
            else if (hitAll[0].collider.gameObject.tag != "Glass") {
                // only for straight beams (even indecies), this is a hard coded "fix" to deal with the lack of pixels separation between wall and background
                if (index % 2 == 0){
                    float distance_added_length = hitAll[0].distance*32f;
                    float fill_amount = 0f;
                    if (index == 2 || index == 6){
                        fill_amount = distance_added_length/365f;
                    }else{
                        fill_amount = distance_added_length/190f;
                    }
                    // our sprites are now huge, so we need to take the distance * by 32 to get the right scale (Unity itself calculates the right distance apparently)
                    // based on sprite, we need to add a bit more distance to the beam because of pixel size gap, outside of wall, each index value of beam has a value of 365 (horizontal/vertical) or 190 (diagonal) pixels
                    impactLight.transform.position = hitAll[0].point; // place a light
                    beams[index].SetActive(true);
                    beams[index].GetComponent<UnityEngine.UI.Image>().fillAmount = fill_amount;
                }else{
                    // this is a hard coded "fix" to deal with the lack of pixels separation between wall and background
                    float distance_added_length = hitAll[0].distance*32f*Mathf.Sin((float)System.Math.PI/4);  // math to grab the pixel distance correctly
                    // diagonal beams are 200 pixels per distance, the extra ones are 220 pixels per distance
                    float fill_amount = 0f;
                    if (index == 1 || index == 7) {
                        fill_amount = distance_added_length/220f; // special case for the 220 indecies (1 and 7)
                    } else {
                        fill_amount = distance_added_length/200f;
                    }
                    impactLight.transform.position = hitAll[0].point; // place a light
                    beams[index].SetActive(true);
                    fill_amount += 0.05f; // accounts for a small pixel amount (vertices differences)
                    beams[index].GetComponent<UnityEngine.UI.Image>().fillAmount = fill_amount;
                }
            }
        } else { // hit nothing in distance, full beam completion
            // Nothing lies within the 256-unit ray, so the beam is drawn at full length.
            beams[index].SetActive(true);
            beams[index].GetComponent<UnityEngine.UI.Image>().fillAmount = 1f;
        }
        
    }
    // end of CastBeam

    public void RotateMirror(float rotation_direction) {
            
        // rotation_direction is an float either 1 or -1
        // 1 = d-pad left
        // -1 = d-pad right
        // the rotation will affect where the light beam is casted

        AkSoundEngine.PostEvent("Rotate_Mirror", gameObject);

        // Rotate the thing
        if (rotation_direction == 1f){
            // Any value other than exactly 1 rotates the other way.
            mirrorAngle++;
        } else {
            mirrorAngle--;
        }

        // Keeps mirrorAngle in 1..8: 9 wraps to 1 and 0 wraps to 8. mirrorAngle minus one equals
        // the index SelectBeam returns for the same direction.
        if (mirrorAngle > 8) {
            mirrorAngle -= 8;
        } else if (mirrorAngle < 1) {
            mirrorAngle = 8;
        }

        switch(mirrorAngle) {
            case 1:
                direction = "Up";
                break;
            case 2:
                direction = "UpRight";
                break;
            case 3:
                direction = "Right";
                break;
            case 4:
                direction = "DownRight";
                break;
            case 5:
                direction = "Down";
                break;
            case 6:
                direction = "DownLeft";
                break;
            case 7:
                direction = "Left";
                break;
            case 8:
                direction = "UpLeft";
                break;
            default:
                Debug.Log("Mirror Rotation Error" + mirrorAngle);
                break;
        }

        ChangeSprite(true);
    }

    public void ChangeSprite(bool is_close) {
        // this sets the currently selected mirror to be highlighted
        // the second parameter is just setting what sprite state it should be in
        // true indicates it is currently inside a selected panel

        switch (direction) {
            case "Up":
                renderer.flipX = false;
                if (is_close) {
                    renderer.sprite = interactable[0];
                } else {
                    renderer.sprite = uninteractable[0];
                }
                break;
            case "UpRight":
                renderer.flipX = false;
                if (is_close) {
                    renderer.sprite = interactable[1];
                } else {
                    renderer.sprite = uninteractable[1];
                }
                break;
            case "Right":
                renderer.flipX = false;
                if (is_close) {
                    renderer.sprite = interactable[2];
                } else {
                    renderer.sprite = uninteractable[2];
                }
                break;
            case "DownRight":
                renderer.flipX = false;
                if (is_close) {
                    renderer.sprite = interactable[3];
                } else {
                    renderer.sprite = uninteractable[3];
                }
                break;
            case "Down":
                renderer.flipX = false;
                if (is_close) {
                    renderer.sprite = interactable[4];
                } else {
                    renderer.sprite = uninteractable[4];
                }
                break;
            case "DownLeft":
                // Left-facing directions reuse the right-facing sprites mirrored with flipX, so
                // only indices 0..4 of each sprite array are read. A direction that matches no
                // case leaves the sprite as it was.
                renderer.flipX = true;
                if (is_close) {
                    renderer.sprite = interactable[3];
                } else {
                    renderer.sprite = uninteractable[3];
                }
                break;
            case "Left":
                renderer.flipX = true;
                if (is_close) {
                    renderer.sprite = interactable[2];
                } else {
                    renderer.sprite = uninteractable[2];
                }
                break;
            case "UpLeft":
                renderer.flipX = true;
                if (is_close) {
                    renderer.sprite = interactable[1];
                } else {
                    renderer.sprite = uninteractable[1];
                }
                break;
        }
    }

    /// <summary>
    /// Maps direction to the index used by beams, beam_tracers and GetDirection, clockwise from Up.
    /// An unknown direction falls back to 0 (Up).
    /// </summary>
    int SelectBeam() {
        int index = 0;
        switch(direction) {
            case "Up":
                index = 0;
                break;
            case "UpRight":
                index = 1;
                break;
            case "Right":
                index = 2;
                break;
            case "DownRight":
                index = 3;
                break;
            case "Down":
                index = 4;
                break;
            case "DownLeft":
                index = 5;
                break;
            case "Left":
                index = 6;
                break;
            case "UpLeft":
                index = 7;
                break;
        }
        return index;
    }

    Vector3 GetDirection(int index) {
        // The mirror's own up axis, flattened to the XY plane. Each index turns it a further 45°
        // clockwise about transform.forward, so beams follow the mirror's rotation. For example,
        // index 2 on an unrotated mirror gives (1, 0, 0).
        Vector3 direction = new Vector3(transform.up.x, transform.up.y, 0);
        // this should correctly give the direction the mirror is facing

        switch(index) {
            case 0:
                direction = Quaternion.AngleAxis(0f, transform.forward) * direction;
                break;
            case 1:
                direction = Quaternion.AngleAxis(-45f, transform.forward) * direction;
                break;
            case 2:
                direction = Quaternion.AngleAxis(-90f, transform.forward) * direction;
                break;
            case 3:
                direction = Quaternion.AngleAxis(-135f, transform.forward) * direction;
                break;
            case 4:
                direction = Quaternion.AngleAxis(-180f, transform.forward) * direction;
                break;
            case 5:
                direction = Quaternion.AngleAxis(-225f, transform.forward) * direction;
                break;
            case 6:
                direction = Quaternion.AngleAxis(-270f, transform.forward) * direction;
                break;
            case 7:
                direction = Quaternion.AngleAxis(-315f, transform.forward) * direction;
                break;
        }

        return direction;
    }

    // this only occurs if a beam object runs into a laser beam
    private void OnTriggerStay2D(Collider2D collider) {
        // Called every physics step while a LightBeam trigger overlaps. This keeps a chained
        // mirror lit after FixedUpdate clears it.
        if (collider.tag == "LightBeam"){
            CastBeam();
        }
    }

    
}
