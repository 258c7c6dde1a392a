/*
 * Builds a ranking table of text labels at runtime and fills it one row at a time. Start creates
 * five columns (rank, nick, score, score2, param) of rows + 1 labels on the canvas; the extra last
 * row is shifted lower and drawn in myColor, while the others use otherColor. OutputContent is
 * static and writes into the shared arrays, so Start must have run first. A call with counter 0
 * blanks the normal rows before writing, so a caller fills a page by calling with counter 0, 1, 2
 * and so on.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingTable : MonoBehaviour {
	public const int length = 200;
	public const int rows = 20;
	public GameObject canvas;
	/// <summary>
	/// Vertical gap between rows: row i sits spacing * i below row 0, e.g. row 10 is 365 units
	/// lower.
	/// </summary>
	public const float spacing = 36.5f;

	public static GameObject[] tRank;
	public static GameObject[] tNick;
	public static GameObject[] tScore;
	public static GameObject[] tScore2;
	public static GameObject[] tParam;

	public Font font;

	float newPosW;
	float newPosH;

	float halfWidth;
	float halfHeight;

	RectTransform canvasRectTrans;
	Rect canvasRect;

	public Color myColor = Color.yellow;
	public Color myColor2 = Color.red;
	public Color otherColor = Color.white;

	public GameObject WarningPanel;
	public Text messageText;

	/// <summary>
	/// Creates a Text label with a black shadow, parented to canvas_transform, width wide and 100
	/// tall, top-centered and ignored by raycasts.
	/// </summary>
	GameObject CreateTextWide(Transform canvas_transform, float x, float y, string text_to_print, int font_size, Color text_color, float width){
			GameObject UItextGO = new GameObject("Text");
			UItextGO.transform.SetParent(canvas_transform);
			RectTransform trans = UItextGO.AddComponent<RectTransform>();
			var size = trans.rect;
			trans.anchorMin = new Vector2(.5f, .5f);
			trans.anchorMax = new Vector2(.5f, .5f);
			trans.pivot = new Vector2(.5f, .5f);
			trans.localScale = new Vector3(1, 1, 1);
			
			// Anchors and pivot are at the center, so x and y are offsets from the parent's
			// center.
			trans.anchoredPosition3D = new Vector3(x, y + 0, 0f);
			trans.sizeDelta = new Vector2(width, 100);

			Text text = UItextGO.AddComponent<Text>();
			text.text = text_to_print;
			text.font = font;
			text.fontSize = font_size;
			text.supportRichText = true;
			text.color = text_color;
			text.alignment = TextAnchor.UpperCenter;
			text.raycastTarget = false;

		
			// add shadow
			Shadow txtshdw = UItextGO.AddComponent<Shadow>();
			txtshdw.effectDistance = new Vector2(2f, -2f);
			txtshdw.effectColor = Color.black;
		

			return UItextGO;
		}

		void Start() {
			tRank = new GameObject[rows + 1];
			tNick = new GameObject[rows + 1];
			tScore = new GameObject[rows + 1];
			tScore2 = new GameObject[rows + 1];
			tParam = new GameObject[rows + 1];

			canvasRectTrans = canvas.GetComponent<RectTransform>();
			canvasRect = canvasRectTrans.rect;
			halfWidth = canvasRect.width / 2;
			halfHeight = canvasRect.height / 2;

			// Puts the first column left of center, e.g. a 1920-wide canvas gives halfWidth 960
			// and newPosW about -765; the other columns are fixed offsets from it.
			newPosW = -halfWidth / 1.255f;
			// Aspect ratios up to 1.6, such as 4:3 or 16:10, start the table lower; for a
			// 1080-tall canvas the top row lands at about 296.7 versus 328.3 on 16:9.
			newPosH = (Screen.width / (float)Screen.height <= 1.6f) ? halfHeight / 1.82f : halfHeight / 1.645f;

			for (int i = 0; i < rows + 1; i++) {
				// Index rows is the extra row: it uses myColor and sits a further 12.5 lower,
				// 742.5 below row 0 when rows is 20.
				if (i == rows) {
					tRank[i] = CreateTextWide(canvas.transform, newPosW + 0f, newPosH - spacing * i - 12.5f, string.Empty, 35, myColor, 200);
					tNick[i] = CreateTextWide(canvas.transform, newPosW + 470f, newPosH - spacing * i - 12.5f, string.Empty, 35, myColor, 600);
					tScore[i] = CreateTextWide(canvas.transform, newPosW + 936f, newPosH - spacing * i - 12.5f, string.Empty, 35, myColor, 150);
					tScore2[i] = CreateTextWide(canvas.transform, newPosW + 1236f, newPosH - spacing * i - 12.5f, string.Empty, 35, myColor, 200);
					tParam[i] = CreateTextWide(canvas.transform, newPosW + 1526f, newPosH - spacing * i - 12.5f, string.Empty, 35, myColor, 150);
				} else {
					tRank[i] = CreateTextWide(canvas.transform, newPosW + 0f, newPosH - spacing * i, string.Empty, 35, otherColor, 200);
					tNick[i] = CreateTextWide(canvas.transform, newPosW + 470f, newPosH - spacing * i, string.Empty, 35, otherColor, 600);
					tScore[i] = CreateTextWide(canvas.transform, newPosW + 936f, newPosH - spacing * i, string.Empty, 35, otherColor, 150);
					tScore2[i] = CreateTextWide(canvas.transform, newPosW + 1236f, newPosH - spacing * i, string.Empty, 35, otherColor, 200);
					tParam[i] = CreateTextWide(canvas.transform, newPosW + 1526f, newPosH - spacing * i, string.Empty, 35, otherColor, 150);
				}
				System.Console.WriteLine("Objekt: " + tRank[i].transform.position + " i : " + i);
			}
		}

		public static void OutputContent(string rank, string nick, string score, string score2, string paramm, int counter) {

			// Clearing covers indices 0 to rows - 1 only, so the extra row keeps its text until it
			// is written again.
			if (counter == 0) {
				for (int i = 0; i < rows; i++) {
					tRank[i].gameObject.GetComponent<Text>().text = string.Empty;
					tNick[i].gameObject.GetComponent<Text>().text = string.Empty;
					tParam[i].gameObject.GetComponent<Text>().text = string.Empty;
					tScore[i].gameObject.GetComponent<Text>().text = string.Empty;
					tScore2[i].gameObject.GetComponent<Text>().text = string.Empty;
				}
			}

			// counter selects the row; valid values are 0 to rows, and anything beyond that is
			// outside the arrays.
			tRank[counter].gameObject.GetComponent<Text>().text = rank;
			tNick[counter].gameObject.GetComponent<Text>().text = nick;
			tParam[counter].gameObject.GetComponent<Text>().text = paramm;
			tScore[counter].gameObject.GetComponent<Text>().text = score;
			tScore2[counter].gameObject.GetComponent<Text>().text = score2;

		}
}
