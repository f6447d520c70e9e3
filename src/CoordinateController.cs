/*
 * Extension methods that change one component of a Transform's world position, local scale or
 * Euler rotation, or one channel of a tk2dSprite's color, and keep the other components. Each
 * builds a whole new Vector3 or Color because these are structs returned by value. Assigning to a
 * field of transform.position directly would only change a copy, and the compiler rejects it.
 */
using UnityEngine;

public static class CSTransform
{
	/// <summary>
	/// Works in world space, so on a parented object the local position changes by whatever amount
	/// is needed to reach the world x.
	/// </summary>
	public static void SetPosX(this Transform transform,float x)
	{
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
	}
	
	public static void SetPosY(this Transform transform,float y)
	{
		transform.position = new Vector3(transform.position.x, y , transform.position.z);
	}
	
	public static void SetPosZ(this Transform transform,float z)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, z);
	}
	
	public static void SetScaleX(this Transform transform,float x)
	{
		transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
	}
	
	public static void SetScaleY(this Transform transform,float y)
	{
		transform.localScale = new Vector3(transform.localScale.x, y, transform.localScale.z);
	}
	
	public static void SetScaleZ(this Transform transform,float z)
	{
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, z);
	}

	/// <summary>
	/// eulerAngles is read back from the stored rotation, so the kept axes come back normalized,
	/// for example −10 is read back as 350.
	/// </summary>
	public static void SetRotateX(this Transform transform,float x)
	{
		transform.eulerAngles = new Vector3(x, transform.eulerAngles.y, transform.eulerAngles.z);
	}
	
	public static void SetRotateY(this Transform transform,float y)
	{
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, y, transform.eulerAngles.z);
	}
	
	public static void SetRotateZ(this Transform transform,float z)
	{
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, z);
	}
	
}

public static class CSColor
{
	/// <summary>
	/// The sprite's color is read again for each kept channel and assigned back as a whole, so the
	/// sprite picks up the change through its setter.
	/// </summary>
	public static void SetAlpha(this tk2dSprite sprite,float a)
	{
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
	}
	
	public static void SetRed(this tk2dSprite sprite,float r)
	{
		sprite.color = new Color(r, sprite.color.g, sprite.color.b, sprite.color.a);
	}
	
	public static void SetGreen(this tk2dSprite sprite,float g)
	{
		sprite.color = new Color(sprite.color.r, g, sprite.color.b, sprite.color.a);
	}
	
	public static void SetBlue(this tk2dSprite sprite,float b)
	{
		sprite.color = new Color(sprite.color.r, sprite.color.g, b, sprite.color.a);
	}
}
