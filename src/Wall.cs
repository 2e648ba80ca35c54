/*
 * Registers the wall with the tagged GameBoard on Start and copies center and size from the
 * assigned boxCollider onto its own collider. It unregisters again when itemtype is noitem.
 */
using UnityEngine;

public class Wall : MonoBehaviour 
{
	public BoxCollider boxCollider;
	public string itemtype;
	void Start()
	{
		GameObject gameboardObj = GameObject.FindGameObjectWithTag("GameBoard");
		GameBoard gameboard = gameboardObj.GetComponent<GameBoard>();
		gameboard.RegistWallObj(this.gameObject);


		(this.gameObject.GetComponent<Collider>() as BoxCollider).center = boxCollider.center;
		(this.gameObject.GetComponent<Collider>() as BoxCollider).size = boxCollider.size;

		if(itemtype == "noitem")
		{
			GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().UnregistWallObj(base.gameObject);
		}
	}

}
