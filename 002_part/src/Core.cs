/*
 * Turns keyboard and mouse, or two on-screen touch pads, into shared static input (inputPosition,
 * inputRotation, LookPadCount) that PlayerScript reads. It also drives a follow camera on whatever
 * object is stored in PlayerObj, which PlayerScript.Awake fills. Awake sizes and hides the pad
 * graphics, splits the screen between the pads and spawns the player prefab. Each FixedUpdate
 * moves the camera first and only then refreshes input. The camera also fades out any object
 * tagged CanHide that its forward ray hits, one object at a time, and restores it afterwards.
 */
using UnityEngine;

public class Core : MonoBehaviour
{
  /// <summary>
  /// When true the move pad owns the left half of the screen and the look pad the rest; when false
  /// the halves swap.
  /// </summary>
  public bool righthanded = true;
  /// <summary>
  /// Divides PadSize to give the dead zone radius in pixels, so a larger ratio gives a smaller dead
  /// zone.
  /// </summary>
  public float deadZoneRatio = 15.0f;

  public GUITexture MovePadGUI;
  public GUITexture LookPadGUI;
  public GUITexture MoveButtonGUI;
  public GUITexture LookButtonGUI;

  public Transform CameraObj;

  /// <summary>
  /// Screen point where the current move touch began; joystick offsets are measured from it and the
  /// move graphics are centred on it.
  /// </summary>
  private Vector2 MovePadCenter;
  private Vector2 LookPadCenter;

  private Rect MovePadBound;
  private Rect LookPadBound;

  private bool LookPadDown = false;
  private bool MovePadDown = false;

  /// <summary>
  /// fingerId of the touch that owns each pad, or -1 while the pad is free; only that finger's
  /// Moved and Ended events affect the pad.
  /// </summary>
  private int LookPadTouchId = -1;
  private int MovePadTouchId = -1;

  private float deadZone;
  private float PadSize;

  /// <summary>
  /// Picks keyboard and mouse input when true and the touch pads when false; it is checked on every
  /// FixedUpdate.
  /// </summary>
  public bool OtherThanMobile = true;

  /// <summary>
  /// Tap count of the touch holding the look pad, or 1 while the left mouse button is held; zero
  /// means not aiming or shooting.
  /// </summary>
  [System.NonSerialized]
  public static int LookPadCount;

  /// <summary>
  /// Normalized movement direction, with x sideways and y forward, or zero when idle or inside the
  /// dead zone.
  /// </summary>
  [System.NonSerialized]
  public static Vector2 inputPosition;
  [System.NonSerialized]
  public static Vector2 inputRotation;

  [System.NonSerialized]
  public static float Speed = 4.0f;

  /// <summary>
  /// Shake strength in local units, capped at 0.1 each step; CameraUpdt reads it but does not lower
  /// it.
  /// </summary>
  public float shakePower;

  [System.NonSerialized]
  public static GameObject PlayerObj;

  private GameObject ObjectHitByRay;
  private GameObject ObjectToHide;

  public Shader TransparentShader;
  private Shader OldShader;
  private Color ObjColor;

  /// <summary>
  /// True while ObjectToHide is fading out; false while it fades back in or while nothing is
  /// hidden.
  /// </summary>
  private bool HideExecution = false;
  /// <summary>
  /// Alpha currently written to ObjectToHide's material, kept between about 0.2 and 1.
  /// </summary>
  private float transparency = 1.0f;

  /// <summary>
  /// Camera offset behind and above the player in the player's local space, together with the rate
  /// used to approach it.
  /// </summary>
  public float distance = 7.55f;
  public float height = 7.37f;
  public float damping = 5.0f;

  public Transform PlayerSpawn;

  public Vector2 ScreenSize;

  public GameObject PlayerCharacter;

  public void Awake () {
    Physics.IgnoreLayerCollision(8, 8, true);
    Physics.IgnoreLayerCollision(8, 9, true);
    Physics.IgnoreLayerCollision(8, 13, true);
    
    ScreenSize = new Vector2(Screen.width, Screen.height);
    
    if(righthanded)
      MovePadBound = new Rect(0, 0, ScreenSize.x/2, ScreenSize.y);
    else
      MovePadBound = new Rect(ScreenSize.x/2, 0, ScreenSize.x/2, ScreenSize.y);
      
    // Pads take a smaller share of wide screens: a width of 1280 gives 153.6 pixels and 800 gives
    // 144; with deadZoneRatio 15 those give dead zones of about 10.2 and 9.6 pixels.
    if(ScreenSize.x > 999)
      PadSize = ScreenSize.x * 12.0f / 100;
    else
      PadSize = ScreenSize.x * 18.0f / 100;
    
    deadZone = PadSize/deadZoneRatio;
    
    // Each inset becomes a square PadSize wide; its position is set later, where a touch begins.
    Rect inset = MoveButtonGUI.pixelInset;
    inset.width = inset.height = PadSize;
    MoveButtonGUI.pixelInset = inset;
    inset = MovePadGUI.pixelInset;
    inset.width = inset.height = PadSize;
    MovePadGUI.pixelInset = inset;
    inset = LookButtonGUI.pixelInset;
    inset.width = inset.height = PadSize;
    LookButtonGUI.pixelInset = inset;
    inset = LookPadGUI.pixelInset;
    inset.width = inset.height = PadSize;
    LookPadGUI.pixelInset = inset;
    
    // All four pad graphics start fully transparent and become visible only while a touch holds
    // their pad.
    Color color = MoveButtonGUI.color;
    color.a = 0;
    MoveButtonGUI.color = color;
    color = MovePadGUI.color;
    color.a = 0;
    MovePadGUI.color = color;
    color = LookButtonGUI.color;
    color.a = 0;
    LookButtonGUI.color = color;
    color = LookPadGUI.color;
    color.a = 0;
    LookPadGUI.color = color;
    
    // Instantiate player
     SpawnPlayer();
  }

  public void SpawnPlayer ()
  {
    Instantiate(PlayerCharacter, PlayerSpawn.transform.position,PlayerSpawn.transform.rotation);
  }

  public void FixedUpdate(){
    CameraUpdt();
    
    if(OtherThanMobile)
      PcControlMode();
    else
      MobileControlMode();
  }

  public void PcControlMode(){
    // Normalizing keeps diagonal key presses at length 1, the same as a single axis.
    inputPosition = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")).normalized;
    Vector2 screenCenter = new Vector2(Screen.width * .5f, Screen.height * .5f);
    Vector2 mousePosition = Input.mousePosition;
    // Offset of the mouse from screen centre in pixels, so aim follows the cursor relative to the
    // middle of the screen.
    inputRotation = mousePosition - screenCenter;
    
    if(Input.GetMouseButton(0))
      LookPadCount = 1;
    else
      LookPadCount = 0;
  }

  public void MobileControlMode()
  {
   Rect inset;
   Color color;
   // Touch handling runs only while a player exists; otherwise the else branch clears all input
   // and hides the pads.
   if(PlayerObj)
   {
    int count = Input.touchCount;
    
    for(int i = 0; i < count; i++) {
      Touch touch = Input.GetTouch(i);
      
      if(touch.phase == TouchPhase.Began) {
        // Check if the finger is on the MovePad OR LookPad screen area
          if(!MovePadDown) {
            // A new touch claims the move pad only when that pad is free and the touch lands
            // inside MovePadBound.
            MovePadDown = MovePadBound.Contains(touch.position);
            
            if(MovePadDown) {
              MovePadTouchId = touch.fingerId;
              MovePadCenter = touch.position;
              
              // Update pixel inset of the button texture
              inset = MovePadGUI.pixelInset;
              inset.x = (MovePadCenter.x - PadSize/2);
              inset.y = (MovePadCenter.y - PadSize/2);
              MovePadGUI.pixelInset = inset;
              
              float shownAlpha = 0.3f;
              color = MoveButtonGUI.color;
              color.a = shownAlpha;
              MoveButtonGUI.color = color;
              color = MovePadGUI.color;
              color.a = shownAlpha;
              MovePadGUI.color = color;
              // Skipping to the next touch stops the same finger from also claiming the look pad.
              continue; // If an element can only do one thing, don't check anything else
            }
          }
          
          if(!LookPadDown) {
            
            // The look pad takes any new touch outside the move pad's half; a second touch on the
            // move side while the move pad is held claims neither pad.
            LookPadDown = !MovePadBound.Contains(touch.position);
            
            if(LookPadDown) {
              LookPadTouchId = touch.fingerId;
              // tapCount makes LookPadCount non-zero, which PlayerScript treats as aiming and
              // firing.
              LookPadCount = touch.tapCount;
              
              LookPadCenter = touch.position;
              
              // Update pixel inset of the button texture
              inset = LookPadGUI.pixelInset;
              inset.x = (LookPadCenter.x - PadSize/2);
              inset.y = (LookPadCenter.y - PadSize/2);
              LookPadGUI.pixelInset = inset;

              float shownAlpha = 0.3f;
              color = LookButtonGUI.color;
              color.a = shownAlpha;
              LookButtonGUI.color = color;
              color = LookPadGUI.color;
              color.a = shownAlpha;
              LookPadGUI.color = color;
            }
          }
          
      }
      else if(touch.phase == TouchPhase.Moved) {
        if(MovePadDown && MovePadTouchId == touch.fingerId) {
          Vector2 joyVector = touch.position - MovePadCenter;
          
          // Inside the dead zone movement is zeroed, so small finger drift does not move the
          // player.
          if(joyVector.magnitude > deadZone)
            inputPosition = joyVector.normalized;
          else
            inputPosition = Vector2.zero;
            
          // Now, move the image accordingly (just the on-screen/geometry, not the actual input)
          
          // BOUNDING
          inset = MovePadGUI.pixelInset;
          // The finger is clamped to half a pad around the start point, so the knob follows it but
          // stops at the pad edge; with centre x 200, PadSize 144 and finger x 300, x clamps to
          // 272 and the inset starts at 200.
          inset.x = Mathf.Clamp(touch.position.x, MovePadCenter.x - PadSize/2, MovePadCenter.x + PadSize/2) - PadSize/2;
          inset.y = Mathf.Clamp(touch.position.y, MovePadCenter.y - PadSize/2, MovePadCenter.y + PadSize/2) - PadSize/2;
          MovePadGUI.pixelInset = inset;
        }
        
        if(LookPadDown && LookPadTouchId == touch.fingerId) {

          Vector2 lookVector = touch.position - LookPadCenter;
          
          // Unlike the move pad, a look offset inside the dead zone leaves the last aim direction
          // in place instead of zeroing it.
          if(lookVector.magnitude > deadZone)
            inputRotation = lookVector.normalized;

          // BOUNDING
          inset = LookPadGUI.pixelInset;
          inset.x = Mathf.Clamp(touch.position.x, LookPadCenter.x - PadSize/2, LookPadCenter.x + PadSize/2) - PadSize/2;
          inset.y = Mathf.Clamp(touch.position.y, LookPadCenter.y - PadSize/2, LookPadCenter.y + PadSize/2) - PadSize/2;
          LookPadGUI.pixelInset = inset;
        }
      }
      else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
        // Check if this touch was LookPad/MovePad touch or not
        if(MovePadDown && MovePadTouchId == touch.fingerId) {
          // Only the pad's own finger ending zeroes its input, frees the pad and hides its
          // graphics; other fingers ending leave it alone.
          inputPosition = Vector2.zero;
          MovePadDown = false;
          MovePadTouchId = -1;
          
          color = MoveButtonGUI.color;
          color.a = 0;
          MoveButtonGUI.color = color;
          color = MovePadGUI.color;
          color.a = 0;
          MovePadGUI.color = color;
        }
        if(LookPadDown && LookPadTouchId == touch.fingerId) {
          LookPadCount = 0;
          inputRotation = Vector2.zero;
          LookPadDown = false;
          LookPadTouchId = -1;
          
          color = LookButtonGUI.color;
          color.a = 0;
          LookButtonGUI.color = color;
          color = LookPadGUI.color;
          color.a = 0;
          LookPadGUI.color = color;
        }
      }
    }
    
    // The base graphics are placed again at the stored touch start points on every step, whether
    // they are shown or not.
    inset = MoveButtonGUI.pixelInset;
    inset.x = (MovePadCenter.x - PadSize/2);
    inset.y = (MovePadCenter.y - PadSize/2);
    MoveButtonGUI.pixelInset = inset;
    
    inset = LookButtonGUI.pixelInset;
    inset.x = (LookPadCenter.x - PadSize/2);
    inset.y = (LookPadCenter.y - PadSize/2);
    LookButtonGUI.pixelInset = inset;
    }
    else
    {
     //mise à zéro des entrées manuelles quand il n'y a aucun personnage actif
     LookPadCount = 0;
     // Both pads are also freed, so touches after a player appears start fresh claims.
     inputRotation = inputPosition = Vector2.zero;
     LookPadDown = MovePadDown = false;
     MovePadTouchId = LookPadTouchId = -1;
     
     color = LookButtonGUI.color;
     color.a = 0;
     LookButtonGUI.color = color;
     color = LookPadGUI.color;
     color.a = 0;
     LookPadGUI.color = color;
     
     color = MoveButtonGUI.color;
     color.a = 0;
     MoveButtonGUI.color = color;
     color = MovePadGUI.color;
     color.a = 0;
     MovePadGUI.color = color;
    }
  }

  public void CameraUpdt()
  {
    if (PlayerObj)
    {
     // The target point sits distance behind and height above the player in its own space, so the
     // camera swings round as the player turns.
     Vector3 wantedPosition = PlayerObj.transform.TransformPoint(0, height, -distance);
     // Moving a fixed fraction of the remaining gap each step gives an eased follow; with 0.02 s
     // steps and damping 5, 10 percent of the gap closes per step.
     CameraObj.transform.position = Vector3.Lerp (CameraObj.transform.position, wantedPosition, Time.deltaTime * damping);
     // Using the player's up keeps the camera's roll matched to a player tilted on slopes.
     CameraObj.transform.LookAt (PlayerObj.transform.position, PlayerObj.transform.up);
    }
    
    // Camera shake
    if (shakePower > 0)
    {
     // Jitter is capped at 0.1 units per axis, and only x and y of the local position are
     // disturbed.
     if (shakePower >= 0.1f)
      shakePower = 0.1f;
      
     CameraObj.transform.localPosition = new Vector3 (CameraObj.transform.localPosition.x
     + Random.Range (-shakePower, shakePower),
     CameraObj.transform.localPosition.y
     + Random.Range (-shakePower, shakePower),
     CameraObj.transform.localPosition.z);
    }
    
    // Camera transparent on objects
    RaycastHit hit;
        // The hit object is kept across steps; when the ray hits nothing, ObjectHitByRay keeps its
        // last value.
        if (Physics.Raycast(CameraObj.transform.position, CameraObj.transform.forward, out hit, 100))
            ObjectHitByRay = hit.transform.gameObject;
            
    // A new object is hidden only once the previous one has faded back in and been restored
    // (HideExecution false, ObjectToHide released).
    if (ObjectHitByRay != ObjectToHide)
    {
     // Hiding starts only when no object is held and no fade-out is running; the current shader
     // and colour are saved before TransparentShader is swapped in.
     if (ObjectHitByRay.tag == "CanHide" && !HideExecution && !ObjectToHide)
     {
      ObjectToHide = ObjectHitByRay;
      OldShader = ObjectHitByRay.renderer.material.shader;
      ObjColor = ObjectToHide.renderer.material.GetColor("_Color");
      ObjectToHide.renderer.material.shader = TransparentShader;
      
      HideExecution = true;
     }
     else if (transparency <= 0.2f)
      HideExecution = false;
    }
    
    // Alpha falls and rises at 2 per second, so a fade from 1 to 0.2 takes about 0.4 s; the object
    // stays faded until the ray moves to another object, which clears HideExecution.
    if (HideExecution && transparency > 0.2f)
    {
     transparency -= (2 * Time.deltaTime);
     Color col = ObjectToHide.renderer.material.color; col.a = transparency; ObjectToHide.renderer.material.color = col;
    }
    else if (!HideExecution && transparency < 1)
    {
     transparency += (2 * Time.deltaTime);
     Color col = ObjectToHide.renderer.material.color; col.a = transparency; ObjectToHide.renderer.material.color = col;
    }
    else if (!HideExecution && transparency >= 1 && ObjectToHide)
    {
     // Once fully opaque, the saved shader is restored and ObjectToHide is cleared, which allows
     // the next object to be hidden.
     ObjectToHide.renderer.material.shader = OldShader;
     transparency = 1;
     OldShader = null;
     ObjectToHide = null;
    }
  }
}
