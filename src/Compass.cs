using UnityEngine;

public class Compass : MonoBehaviour {

    Transform player;
    Transform target;
    public bool playerGP;

    void Start() {
        // In solo play the needle follows the player's heading; in split-screen mode 1 it points
        // at the other player.
        if (!GameManager.mpl) {
            player = GameObject.Find("Player").transform;
        } else if (GameManager.mpmode == 1) {
            if (playerGP) {
                player = GameObject.Find("Player1").transform;
                target = GameObject.Find("Player2").transform;
            } else {
                player = GameObject.Find("Player2").transform;
                target = GameObject.Find("Player1").transform;
            }
        }

    }

    void Update() {
        if (!GameManager.mpl) {
            transform.localEulerAngles = new Vector3(270, 0, 360 - player.eulerAngles.y - 2); //Otocenie sipky kompasu podla otocenia hraca + offset 2 stupne
        } else if (GameManager.mpmode == 1) {
            Vector2 p1p2 = new Vector2(player.forward.x, player.forward.z);
            Vector2 tp = new Vector2(target.position.x - player.position.x, target.position.z - player.position.z); //Vektor hrac1 - hrac2

            bool left = -p1p2.x * tp.y + p1p2.y * tp.x > 0; //Cross product ak je pozitivny tak je target na lavej strane, ak negativny tak na pravej 

            // Vector2.Angle is unsigned from 0 to 180, so the cross-product sign picks the side.
            float angle = Vector2.Angle(p1p2, tp);

            transform.localEulerAngles = new Vector3(270, 0, left ? angle : -angle);
        }
    }
}
