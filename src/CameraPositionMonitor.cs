using UnityEngine;

public class CameraPositionMonitor : MonoBehaviour {

	//Instance
	public static CameraPositionMonitor core;

	public float maxCameraX,minCameraX;
	public float maxCameraY,minCameraY;

	[HideInInspector]
	public int cameraStatus; //Camera status : 0 - static , 1 - x changeable , 2 - y changeable
	public int boundary; //Boundary : 0 - none ; 1 - min ; 2 - max

	/// <summary>
	/// The camera follows the player on both axes while the player is strictly inside the bounds.
	/// Otherwise one axis follows and the other is pinned to the nearer bound; in a corner both are pinned.
	/// </summary>
	void Update(){
		GameObject camera=GameObject.FindGameObjectWithTag("MainCamera");
		GameObject player=GameObject.FindGameObjectWithTag("Player");

		Vector2 cameraCoordinates=new Vector2(camera.transform.position.x,camera.transform.position.y);
		Vector2 playerCoordinates=new Vector2(player.transform.position.x,player.transform.position.y);

		// Only x and y are compared, so the camera's z depth never blocks following.
		if(cameraCoordinates!=playerCoordinates){
			if(player.transform.position.x<maxCameraX && player.transform.position.x>minCameraX && player.transform.position.y<maxCameraY && player.transform.position.y>minCameraY){
				camera.transform.position=new Vector3(player.transform.position.x,player.transform.position.y,camera.transform.position.z);
				cameraStatus=0;
				boundary=0;
			}
			else if (player.transform.position.x<maxCameraX && player.transform.position.x>minCameraX){
				camera.transform.position=new Vector3(player.transform.position.x,camera.transform.position.y,camera.transform.position.z);
				cameraStatus=1;
				if(player.transform.position.y>=maxCameraY){  
					boundary=2;
				}
				else{
					boundary=1;
				}

			}
			else{
				camera.transform.position=new Vector3(camera.transform.position.x,player.transform.position.y,camera.transform.position.z);
				cameraStatus=2;
				if(player.transform.position.x>=maxCameraX){
					boundary=2;
				}
				else{
					boundary=1;
				}
			}

			// The cameraStatus values do the pinning: 2 pins x and 1 pins y. boundary 1 picks the
			// min bound and 2 picks the max bound.
			if(cameraStatus==2){
				if(boundary==1){
					camera.transform.position=new Vector3(minCameraX,camera.transform.position.y,camera.transform.position.z);
				}
				else{
					camera.transform.position=new Vector3(maxCameraX,camera.transform.position.y,camera.transform.position.z);
				}

				// In a corner the player is outside the y bounds too, so y is pinned as well.
				if(player.transform.position.y>maxCameraY){
					camera.transform.position=new Vector3(camera.transform.position.x,maxCameraY,camera.transform.position.z);
				}
				else if(player.transform.position.y<minCameraY){
					camera.transform.position=new Vector3(camera.transform.position.x,minCameraY,camera.transform.position.z);
				}
			}
			else if(cameraStatus==1){
				if(boundary==1){
					camera.transform.position=new Vector3(camera.transform.position.x,minCameraY,camera.transform.position.z);
				}
				else{
					camera.transform.position=new Vector3(camera.transform.position.x,maxCameraY,camera.transform.position.z);
				}
			}
		}
	}

	void Awake(){
		//Create instance
		if(core==null){
			core=this;
		}
	}
}
