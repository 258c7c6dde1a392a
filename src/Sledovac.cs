/*
 * Steers its parent along the iTween path named by the parent's MojaCesta by aiming at a target
 * point that moves forward as the parent nears it. Passing the path's end kills the parent, lowers
 * tower health by an amount set by its AI type, and flags every Stats to update.
 */
using UnityEngine;

public class Sledovac : MonoBehaviour {

	Vector3[] path;
	float pathLength;
	float percent;
	Vector3 point;
	int parentAI;
	Stats[] stats;

	void Start () {
		path = iTweenPath.GetPath (transform.parent.GetComponent<MojaCesta> ().cesta);
		pathLength = iTween.PathLength (path);
		percent = 0.02f;
		point = iTween.PointOnPath (path, 0.02f);
		stats = FindObjectsOfType<Stats>();

		if (transform.parent.GetComponent<EnemyShooterAI> ()) {
			parentAI = 0;
		}
		else if (transform.parent.GetComponent<EnemyShooterAI16> ()) {
			parentAI = 1;
		}
		else {
			parentAI = 2;
		}
	}

	void Update () {
		// A squared XZ distance under 5 means within about 2.24 units, ignoring height.
		if ((new Vector2 (point.x, point.z) - new Vector2 (transform.parent.position.x, transform.parent.position.z)).sqrMagnitude < 5) {
			// Adding 1/pathLength moves the target about one unit, e.g. 0.02 on a 50-unit path.
			percent += 1f/pathLength;
			point = iTween.PointOnPath (path, percent);
		}
		if(percent>1){
			if(parentAI == 0){
				transform.parent.GetComponent<EnemyShooterAI>().Hit(1000f, 0);
				if(transform.parent.name.Contains("trader")){
					TowerDefenceGenerator.towerHP-=50;
				}
				else{
					TowerDefenceGenerator.towerHP-=15;
				}
			}
			else if(parentAI == 1){
				transform.parent.GetComponent<EnemyShooterAI16>().Hit(1000f, 0);
				TowerDefenceGenerator.towerHP-=60;
			}
			else if(parentAI == 2){
				transform.parent.GetComponent<IDamegable>().Hit(1000f, 0);
				TowerDefenceGenerator.towerHP-=70;
			}
			foreach (Stats s in stats) {
				s.zmenTower = true;
			}
			percent=0;
		}
		transform.LookAt (point + Vector3.up*1.5f);
	}
}
