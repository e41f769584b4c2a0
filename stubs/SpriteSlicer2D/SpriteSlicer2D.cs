// Stand-in for the Sprite Slicer 2D asset: a slice always cuts the sprite in two halves, new objects
// at the sprite's place with a Rigidbody2D each; the slice enters at the line's start and exits at its end.
using System.Collections.Generic;
using UnityEngine;

public class SpriteSlicer2DSliceInfo
{
	public GameObject SlicedObject;
	public Vector2 SliceEnterWorldPosition;
	public Vector2 SliceExitWorldPosition;
	public List<GameObject> ChildObjects = new List<GameObject>();
}

public static class SpriteSlicer2D
{
	public static void SliceSprite(Vector3 worldStartPoint, Vector3 worldEndPoint, GameObject sprite, bool destroySprite, ref List<SpriteSlicer2DSliceInfo> slicedObjectInfo)
	{
		SpriteSlicer2DSliceInfo info = new SpriteSlicer2DSliceInfo
		{
			SlicedObject = sprite,
			SliceEnterWorldPosition = worldStartPoint,
			SliceExitWorldPosition = worldEndPoint
		};
		for (int i = 0; i < 2; i++)
		{
			GameObject half = new GameObject(sprite.name + "_sliced");
			half.transform.position = sprite.transform.position;
			half.transform.rotation = sprite.transform.rotation;
			half.transform.localScale = sprite.transform.lossyScale;
			half.AddComponent<Rigidbody2D>();
			info.ChildObjects.Add(half);
		}
		if (destroySprite) Object.Destroy(sprite);
		slicedObjectInfo.Add(info);
	}
}
