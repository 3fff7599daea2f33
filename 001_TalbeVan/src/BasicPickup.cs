using UnityEngine;

public class BasicPickup : MonoBehaviour
{

    public float detectionDistance = 50;    //higher the more magnetic
    public float multi = 10;    //self explainatory
    public float speed = 50;    //speed

	public float detectableDistance = 100;


	protected Transform model;
	protected SphereMovement m_sphereMovement;
    float rotSpeed = 300;   //rot speed of mesh

	public bool canMove = true;

	/// <summary>
	/// Needs a child named "Model" and a SphereMovement here; subclasses use both in OnEnable.
	/// </summary>
	void Awake(){
		model = transform.FindChild("Model");
		m_sphereMovement = GetComponent<SphereMovement>();
	}
}
