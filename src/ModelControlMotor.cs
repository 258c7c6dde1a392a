/*
 * Animates a character model between a whole-body view and close-ups of single body parts, and
 * lets the player turn it. Each *View method records the current position and scale as the start,
 * picks a target offset and scale from one part's center transform, and resets t to 0. Update then
 * advances t by speed per second, lerping position and scale; once t passes 1 it snaps to the
 * target and runs the pending visibility callback that hides the other parts. Rotation has its own
 * progress value, tr, which ResetRotation starts and StopRotation or RotateModel cancel. Every
 * position write adds the current rotation applied to the stored offset to
 * characterCenterTransform.position, so the offset turns with the model.
 */
using UnityEngine;

public class ModelControlMotor : MonoBehaviour
{
    /// <summary>
    /// Progress of the current move-and-scale transition. The value 1 means idle; it may pass 1 for
    /// one frame before Update clamps it.
    /// </summary>
    private float t = 1f;
    /// <summary>
    /// Progress of the animated rotation, with the same idle value of 1 and the same clamping.
    /// </summary>
    private float tr = 1f;

    public Transform characterTransform;
    public Transform characterCenterTransform;

    public Transform headCenterTransform;
    public Transform bodyCenterTransform;
    public Transform legsCenterTransform;
    public Transform rightHandCenterTransform;
    public Transform leftHandCenterTransform;
    public Transform rightLegCenterTransform;
    public Transform leftLegCenterTransform;

    public GameObject headObject;
    public GameObject bodyObject;
    public GameObject rightHandObject;
    public GameObject leftHandObject;
    public GameObject rightLegObject;
    public GameObject leftLegObject;

    public float speed = 1f;
    /// <summary>
    /// An offset, not a world position: it is rotated by the model's rotation and added to
    /// characterCenterTransform.position.
    /// </summary>
    private Vector3 positionNew;
    private Vector3 scaleNew;

    private Vector3 positionOld;
    private Vector3 scaleOld;

    public float rotationSpeed = 1f;

    /// <summary>
    /// Captured once in Start and used as the target of ResetRotation.
    /// </summary>
    private Quaternion startRotation;
    private Quaternion oldRotation;
    private Quaternion newRotation;

    public void Start()
    {
        startRotation = characterTransform.transform.rotation;
    }

    public void Update()
    {
        // At 60 fps with rotationSpeed 2, each frame adds about 0.033, so the turn takes about
        // half a second. Position is lerped with t, not tr, so a move still in progress keeps its
        // own timing while its offset follows the rotation.
        if (tr < 1f)
        {
            tr += Time.deltaTime * rotationSpeed;
            characterTransform.rotation = Quaternion.Lerp(oldRotation, newRotation, tr);
            characterTransform.position = Vector3.Lerp(positionOld, characterCenterTransform.position + characterTransform.transform.rotation * positionNew, t);
        }
        else if (tr > 1f)
        {
            tr = 1f;
            characterTransform.rotation = oldRotation = newRotation;
            characterTransform.position = Vector3.Lerp(positionOld, characterCenterTransform.position + characterTransform.transform.rotation * positionNew, 1f);
        }

        // Same scheme for position and scale. On the frame after t passes 1, the pending
        // visibility callback runs once and is cleared.
        if (t < 1f)
        {
            t += Time.deltaTime * speed;
            characterTransform.position = Vector3.Lerp(positionOld, characterCenterTransform.position + characterTransform.transform.rotation * positionNew, t);
            characterTransform.localScale = Vector3.Lerp(scaleOld, scaleNew, t);
        }
        else if (t > 1f)
        {
            t = 1f;
            characterTransform.position = Vector3.Lerp(positionOld, characterCenterTransform.position + characterTransform.transform.rotation * positionNew, 1f);
            characterTransform.localScale = scaleOld = scaleNew;
            if (SetVisibleBodyParts != null)
            {
                SetVisibleBodyParts();
                SetVisibleBodyParts = null;
            }
        }
        else if (SetVisibleBodyParts != null)
        {
            SetVisibleBodyParts();
            SetVisibleBodyParts = null;
        }
    }

    /// <summary>
    /// The x input turns about the Y axis and the y input about the X axis. The vector is converted
    /// to local space because Transform.Rotate works in the object's own space by default. Scaling
    /// by deltaTime*60 gives about one degree per frame per input unit at 60 fps. The position is
    /// then re-placed with the current t, and StopRotation cancels any ResetRotation animation so
    /// it does not fight the manual turn.
    /// </summary>
    public void RotateModel(Vector2 direction)
    {
        Vector3 rotateV = new Vector3(direction.y, direction.x, 0f); ;
        rotateV = characterTransform.InverseTransformDirection(rotateV);
        characterTransform.Rotate(rotateV * Time.deltaTime * 60);
        characterTransform.position = Vector3.Lerp(positionOld, characterCenterTransform.position + characterTransform.transform.rotation * positionNew, t);

        StopRotation();
    }

    /// <summary>
    /// Starts an animated turn from the current rotation back to startRotation; Update drives it.
    /// </summary>
    public void ResetRotation()
    {
        tr = 0;
        oldRotation = characterTransform.transform.rotation;
        newRotation = startRotation;
    }

    /// <summary>
    /// Ends any rotation animation by making both ends the current rotation and setting tr to idle.
    /// </summary>
    public void StopRotation()
    {
        tr = 1f;
        oldRotation = newRotation = characterTransform.transform.rotation;
    }

    /// <summary>
    /// Callback applied when a view transition finishes; null means no visibility change is
    /// pending.
    /// </summary>
    private delegate void SetVisible();

    private SetVisible SetVisibleBodyParts;

    /// <summary>
    /// Targets a zero offset and the center's scale. Clearing the callback stops a close-up's
    /// part-only visibility from being applied when this move ends.
    /// </summary>
    public void CharacterView()
    {
        t = 0;
        positionOld = characterTransform.position;
        scaleOld = characterTransform.localScale;

        positionNew = Vector3.zero;
        scaleNew = characterCenterTransform.localScale;

        CharacterVisible();
        SetVisibleBodyParts = null;
    }

    /// <summary>
    /// Offset = center minus head center. For example, a center at (0,1,0) and a head at (0,1.6,0)
    /// give (0,-0.6,0), which moves the model down so the head sits where the center was. The zoom
    /// comes from the head marker's localScale. Other parts are hidden only after the move ends.
    /// </summary>
    public void HeadView()
    {
        t = 0;
        positionOld = characterTransform.position;
        scaleOld = characterTransform.localScale;

        positionNew = characterCenterTransform.position - headCenterTransform.position;
        scaleNew = headCenterTransform.localScale;

        CharacterVisible();
        SetVisibleBodyParts = HeadVisible;

    }

    public void BodyView()
    {
        t = 0;
        positionOld = characterTransform.position;
        scaleOld = characterTransform.localScale;

        positionNew = characterCenterTransform.position - bodyCenterTransform.position;
        scaleNew = bodyCenterTransform.localScale;

        CharacterVisible();
        SetVisibleBodyParts = BodyVisible;
    }

    /// <summary>
    /// Same pattern as HeadView; when the move finishes, both legs stay active.
    /// </summary>
    public void LegsView()
    {
        t = 0;
        positionOld = characterTransform.position;
        scaleOld = characterTransform.localScale;

        positionNew = characterCenterTransform.position - legsCenterTransform.position;
        scaleNew = legsCenterTransform.localScale;

        CharacterVisible();
        SetVisibleBodyParts = LegsVisible;
    }

    public void RightHandView()
    {
        t = 0;
        positionOld = characterTransform.position;
        scaleOld = characterTransform.localScale;

        positionNew = characterCenterTransform.position - rightHandCenterTransform.position;
        scaleNew = rightHandCenterTransform.localScale;

        CharacterVisible();
        SetVisibleBodyParts = RightHandVisible;
    }

    public void LeftHandView()
    {
        t = 0;
        positionOld = characterTransform.position;
        scaleOld = characterTransform.localScale;

        positionNew = characterCenterTransform.position - leftHandCenterTransform.position;
        scaleNew = leftHandCenterTransform.localScale;

        CharacterVisible();
        SetVisibleBodyParts = LeftHandVisible;
    }

    public void RightLegView()
    {
        t = 0;
        positionOld = characterTransform.position;
        scaleOld = characterTransform.localScale;

        positionNew = characterCenterTransform.position - rightLegCenterTransform.position;
        scaleNew = rightLegCenterTransform.localScale;

        CharacterVisible();
        SetVisibleBodyParts = RightLegVisible;
    }

    public void LeftLegView()
    {
        t = 0;
        positionOld = characterTransform.position;
        scaleOld = characterTransform.localScale;

        positionNew = characterCenterTransform.position - leftLegCenterTransform.position;
        scaleNew = leftLegCenterTransform.localScale;

        CharacterVisible();
        SetVisibleBodyParts = LeftLegVisible;
    }

    /// <summary>
    /// Called at the start of every view change, so parts hidden by a previous close-up show during
    /// the transition.
    /// </summary>
    private void CharacterVisible()
    {
        headObject.SetActive(true);
        bodyObject.SetActive(true);
        rightHandObject.SetActive(true);
        leftHandObject.SetActive(true);
        rightLegObject.SetActive(true);
        leftLegObject.SetActive(true);
    }

    /// <summary>
    /// Each *Visible method activates only the parts of its view and deactivates all of the other
    /// five.
    /// </summary>
    private void HeadVisible()
    {
        headObject.SetActive(true);
        bodyObject.SetActive(false);
        rightHandObject.SetActive(false);
        leftHandObject.SetActive(false);
        rightLegObject.SetActive(false);
        leftLegObject.SetActive(false);
    }

    private void BodyVisible()
    {
        headObject.SetActive(false);
        bodyObject.SetActive(true);
        rightHandObject.SetActive(false);
        leftHandObject.SetActive(false);
        rightLegObject.SetActive(false);
        leftLegObject.SetActive(false);
    }

    private void LegsVisible()
    {
        headObject.SetActive(false);
        bodyObject.SetActive(false);
        rightHandObject.SetActive(false);
        leftHandObject.SetActive(false);
        rightLegObject.SetActive(true);
        leftLegObject.SetActive(true);
    }

    private void RightHandVisible()
    {
        headObject.SetActive(false);
        bodyObject.SetActive(false);
        rightHandObject.SetActive(true);
        leftHandObject.SetActive(false);
        rightLegObject.SetActive(false);
        leftLegObject.SetActive(false);
    }

    private void LeftHandVisible()
    {
        headObject.SetActive(false);
        bodyObject.SetActive(false);
        rightHandObject.SetActive(false);
        leftHandObject.SetActive(true);
        rightLegObject.SetActive(false);
        leftLegObject.SetActive(false);
    }

    private void RightLegVisible()
    {
        headObject.SetActive(false);
        bodyObject.SetActive(false);
        rightHandObject.SetActive(false);
        leftHandObject.SetActive(false);
        rightLegObject.SetActive(true);
        leftLegObject.SetActive(false);
    }

    private void LeftLegVisible()
    {
        headObject.SetActive(false);
        bodyObject.SetActive(false);
        rightHandObject.SetActive(false);
        leftHandObject.SetActive(false);
        rightLegObject.SetActive(false);
        leftLegObject.SetActive(true);
    }
}
