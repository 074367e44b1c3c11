using UnityEngine;

// On ball02. The side that lets a goal in kicks off: the ball in red's goal raises golTime1 (red's
// turn), in blue's goal golTime2 (blue's turn); a second later the flag is lowered again.
public class BallScript : MonoBehaviour {

	public bool golTime1;
	public bool golTime2;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "RedGoal") {
			golTime1 = true;
		} else if (other.tag == "BlueGoal") {
			golTime2 = true;
		} else {
			return;
		}
		Invoke("GolBitti", 1.0f);
	}

	void GolBitti()
	{
		golTime1 = false;
		golTime2 = false;
	}
}
