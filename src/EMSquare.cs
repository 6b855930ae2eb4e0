using UnityEngine;

public class EMSquare: GameSquare{

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    ~EMSquare()
    {
    }
}
