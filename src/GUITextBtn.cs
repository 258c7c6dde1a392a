/*
 * Adds text to GUI buttons at runtime: a GUIText gets a black shadow copy as its child, a
 * GUITexture gets a label made from the btn_text prefab, and in demo mode flagged buttons get an
 * extra notice label above them. UpdateName relabels a texture through its child label, or a text
 * together with its shadow child or its parent.
 */
using UnityEngine;

public class GUITextBtn : MonoBehaviour
{
    public string name;

    public bool IAmClone = false;
    public float fontPercentage = 100f;

    private void Awake()
    {
        if (GetComponent<GUITexture>() != null && GetComponent<Btn>() != null && GameManager.demo && GetComponent<Btn>().demoOffBtn && GetComponent<Btn>().demoMsg)
        {
            GameObject obj = (GameObject) Instantiate(Resources.Load<GameObject>("btn_text"));
            obj.layer = gameObject.layer;
            obj.transform.name = transform.name + "demo";
            // The notice sits 0.8 of the button's height scale above it, with font size 50 scaled
            // by fontPercentage / 130.
            obj.transform.position = transform.position + Vector3.up * transform.localScale.y * 0.8f;
            obj.GetComponent<GUIText>().fontSize = (int)(50 * fontPercentage/130f);
            obj.GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
            DestroyImmediate(obj.GetComponent<Btn>());
            // The ternary always yields notavaindemo here, because this branch already requires
            // GameManager.demo.
            obj.GetComponent<GUIText>().text = GetName.GetBtn((GameManager.demo) ? "notavaindemo" : "comingsoon");
        }
    }

    private void Start()
    {
        // Instantiate copies this component with IAmClone false; the clone gets true before its
        // own Start runs, so it returns here instead of copying itself again.
        if (IAmClone)
            return;

        if (GetComponent<GUIText>() != null)
        {
            GameObject obj = (GameObject) Instantiate(gameObject);

            obj.GetComponent<GUITextBtn>().IAmClone = true;

            if (GetComponent<Btn>())
            {
                obj.GetComponent<Btn>().pw = GetComponent<Btn>().pw;        
            }
            
            obj.transform.name = transform.name;
            obj.transform.parent = transform;
            // Offsets the clone slightly right, down and behind the original so it shows as a
            // shadow.
            obj.transform.localPosition = new Vector3(0.025f, -0.02f, -0.05f);
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<GUIText>().color = new Color(0f, 0f, 0f, GetComponent<GUIText>().color.a);
        } else if (GetComponent<GUITexture>() != null)
        {
            GameObject obj = (GameObject) Instantiate(Resources.Load<GameObject>("btn_text"));
            obj.layer = gameObject.layer;
            obj.transform.name = transform.name;
            
            obj.transform.parent = transform;
            obj.transform.localPosition = new Vector3(0f, 0f, obj.transform.parent.position.z + 0.1f);
            obj.GetComponent<GUIText>().fontSize = (int)(50 * fontPercentage/100f);
            
            // Label alpha is twice the texture's alpha, so 0.5 gives 1.
            obj.GetComponent<GUIText>().color = new Color(1f, 1f, 1f, GetComponent<GUITexture>().color.a * 2f);

            if (GetComponent<Btn>() != null)
            {
                obj.GetComponent<Btn>().enabled = true;
            } else if (GameManager.demo || !GetComponent<Btn>())
            {
                // Reached only when this object has no Btn, so the prefab's Btn is always removed
                // in this branch.
                DestroyImmediate(obj.GetComponent<Btn>());
            }

            // An empty name leaves the label blank instead of looking up a key.
            obj.GetComponent<GUIText>().text = (name != string.Empty) ? GetName.GetBtn(name) : string.Empty;
        }
    }

    public void UpdateName(string newName)
    {
        // A texture forwards to its label child, whose own call then also updates that label's
        // shadow child, so one call renames both.
        if (GetComponent<GUITexture>() != null && transform.childCount > 0 && transform.GetChild(0).GetComponent<GUITextBtn>() != null)
        {
            transform.GetChild(0).GetComponent<GUITextBtn>().UpdateName(newName);
        } else if (GetComponent<GUIText>() != null)
        {
            GetComponent<GUIText>().text = GetName.GetBtn(newName);
            if (transform.childCount > 0 && transform.GetChild(0).GetComponent<GUIText>() != null)
            {
                transform.GetChild(0).GetComponent<GUIText>().text = GetName.GetBtn(newName);
            } else if (transform.parent && transform.parent.GetComponent<GUIText>() != null)
            {
                transform.parent.GetComponent<GUIText>().text = GetName.GetBtn(newName);
            }
        }
    }
}
