/*
 * Aims a ray from this object's camera and, when rope input is set and the ray meets a "Building"
 * collider on the RopeArea layer, fires a rope: it draws a line from the "RopePoint" transform to
 * the hit, drops markers, hands the target to PlayerCtrl, starts the player flying and switches
 * every FlyingManager to Flying. RopeController.isRopeCreated allows one rope at a time; EndFlying
 * hides the line again.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(LineRenderer))]
public class RopeRay : MonoBehaviour {
    
    public Material lineMat;
    public UnityStandardAssets.ImageEffects.MotionBlur motionBlurEffect;

    private Transform lineStartPoint;
    public static bool IsRope = false;
    public bool IsFly;

    public LineRenderer line;
    [SerializeField]
    private GameObject hitPointObj;

    private int ropableMask;
    private Vector3 targetPosition;
    private GameObject tempObject;

    private void Start()
    {
        motionBlurEffect.enabled = false;
        RopeController.isRopeCreated = false;
        ropableMask = LayerMask.GetMask("RopeArea");
        line = this.GetComponent<LineRenderer>();
        line.enabled = false;
        // The start point is looked up by tag here and again in OnEnable, so re-enabling the
        // object picks up a replaced RopePoint.
        lineStartPoint = GameObject.FindGameObjectWithTag("RopePoint").GetComponent<Transform>();
    }

    private void OnEnable()
    {
        lineStartPoint = GameObject.FindGameObjectWithTag("RopePoint").GetComponent<Transform>();
    }
    
	private void Update ()
    {
        // Viewport (0.5, 0.7) is the horizontal centre, 70% of the way up the screen; this object
        // must carry a Camera.
        Ray ray =  this.gameObject.GetComponent<Camera>().ViewportPointToRay(new Vector3(0.5f, 0.7f));
        RaycastHit hit;

        if(Physics.Raycast(ray, out hit, 200.0f, ropableMask))
        {
            // An IgnoreRay hit returns before the IsFly step below, so the line's start point is
            // not updated that frame.
            if(hit.transform.gameObject.tag == "IgnoreRay")
            {
                return;
            }
            Debug.DrawRay(lineStartPoint.position, hit.point - lineStartPoint.position, Color.green);
            // Fires once per rope: isRopeCreated is set at the end of this block, so later frames
            // skip it until the flag is reset, as Start does.
            if (PlayerInputCtrl.isRope && !RopeController.isRopeCreated && hit.collider.tag == "Building" )
            {
                SetDestination(hit.point);
                SetLine(hit.point);
                GameObject tempHitPoint = Instantiate(hitPointObj, hit.point, Quaternion.identity);
                tempHitPoint.name = "Rope Hit Point";

				// targetPosition was just filled by SetDestination, so the player aims 1.5 units below the
				// hit point.
				PlayerCtrl.targetPosition = targetPosition;
                PlayerCtrl.targetTransform = hit.transform;

                 GameObject player = GameObject.Find("Fighter Player");
                if(player){
                    player.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    player.GetComponent<PlayerCtrl>().StartFlying();
                }
                else{
                    Debug.Log("Player not founded.... at rope draw call...");
                }
                FindObjectOfType<PlayerInputCtrl>().playerUIController.SetActive(false);
                motionBlurEffect.enabled = true;
                motionBlurEffect.blurAmount = 0.6f;
                RopeController.isRopeCreated = true;
                SetState();
            }
        }
        else
        {
            // A ray that hits nothing on the layer clears the rope input, so a press made with
            // nothing in range is dropped rather than kept for later.
            PlayerInputCtrl.isRope = false;
        }

        if (IsFly)
        {
            // While flying, the line's first point follows the moving RopePoint each frame; the
            // second point stays at the hit set by SetLine.
            Flying(lineStartPoint.position);
        }
	}

    IEnumerator SetRopeValue()
    {
        yield return new WaitForSeconds(0.5f);
        RopeController.isRopeCreated = true;
        SetState();
        StopCoroutine(SetRopeValue());
    }

    void DrawLines(Vector3 sPosition, Vector3 ePosition, Color color, float duration = 0.05f)
    {
        GameObject myLine = new GameObject();
        myLine.transform.position = sPosition;
        myLine.AddComponent<LineRenderer>();
        LineRenderer lr = myLine.GetComponent<LineRenderer>();
        lr.material = lineMat;

        lr.SetWidth(0.05f, 0.05f);
        lr.SetPosition(0, sPosition);
        lr.SetPosition(1, ePosition);
        Destroy(myLine, duration);
    }

    private void SetLine(Vector3 endPos)
    {
        IsFly = true;
        line.enabled = true;
        line.SetPosition(1, endPos);
    }

    private void Flying(Vector3 startPos)
    {
        line.SetPosition(0, startPos);
    }

    public void EndFlying()
    {
        IsFly = false;
        this.gameObject.GetComponent<LineRenderer>().enabled = false;

        if (line)
        {
            line.enabled = false;
        }
    }

    /// <summary>
    /// Stores a point 1.5 units below the hit, e.g. hit (10, 20, 5) gives (10, 18.5, 5), and spawns
    /// a marker there too, so a rope shot leaves two markers.
    /// </summary>
    public void SetDestination(Vector3 destination)
    {
        targetPosition.x = destination.x;
        targetPosition.y = destination.y - 1.5f;
        targetPosition.z = destination.z;
        Instantiate(hitPointObj, targetPosition, Quaternion.identity);
    }

    private void SetState()
    {
        FlyingManager[] f = FindObjectsOfType<FlyingManager>();

        if (f.Length > 0)
        {
            foreach (FlyingManager v in f)
            {
                v.SetState(State.Flying);
            }
        }
        else
        {
            Debug.Log("Flying Manager Null reference");
        }
    }


}
