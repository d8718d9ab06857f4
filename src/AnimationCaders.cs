/*
 * Animates a Sprite2D through frames packed in rows on one texture, moving its texture coordinates
 * each Update. currFloat advances by speed frames per second and wraps to 0 after cadersNumber
 * frames.
 */
using UnityEngine;
using System.Xml.Serialization;

[RequireComponent(typeof(Sprite2D))]
public class AnimationCaders : MonoBehaviour {

	private Rect firstTexCoords;
	private float currFloat;

	public Vector2 texSize = new Vector2(512,512);
	public int cadersNumber = 1;
	public int cadersPadding = 2;
	public int speed = 10;
	
	Sprite2D spr;
	
	void Start () {
		print("Animation start!");
		spr = (Sprite2D)gameObject.GetComponent(typeof(Sprite2D));
		if(spr!=null){
			firstTexCoords = spr.TextureCoords;
			print(spr.name);
		}else{
			print("no sprite2D!");
		}
	}

	void Update(){
		if(spr!=null){
			int curr = (int)(currFloat);
			// With texSize.x 512 and a sprite width of 100 there are 5 frames per row, so frame 7
			// is row 1, column 2, at x offset 2*(100+2).
			int cadersInLine = (int)(texSize.x / spr.Size.x);
			int numY = (int)Mathf.Floor(curr / cadersInLine);
			int numX = curr - cadersInLine * numY;
			float x = firstTexCoords.x + numX * (spr.Size.x + cadersPadding);
			float y = firstTexCoords.y + numY * (spr.Size.y + cadersPadding);
			float w = firstTexCoords.width;
			float h = firstTexCoords.height;
			spr.TextureCoords = new Rect(x,y,w,h);
			spr.UpdateMesh();
			
			currFloat+= speed * Time.deltaTime;
			
			if(currFloat >= cadersNumber){
				currFloat = 0;
			}
		}
	}
}
