using UnityEngine;

/// <summary>
/// Extension methods that replace one component of a Transform's position, scale or rotation and
/// keep the other two.
/// </summary>
public static class CSTransform
{
	public static void SetPosX(this Transform transform,float x)
	{
		// Transform.position returns a copy, so the whole vector has to be assigned back.
		Vector3 temp = new Vector3(x, transform.position.y, transform.position.z);
		transform.position = temp;
	}
	
	public static void SetPosY(this Transform transform,float y)
	{
		Vector3 temp = new Vector3(transform.position.x, y , transform.position.z);
		transform.position = temp;
	}
	
	public static void SetPosZ(this Transform transform,float z)
	{
		Vector3 temp = new Vector3(transform.position.x, transform.position.y, z);
		transform.position = temp;
	}
	
	/// <summary>
	/// Works on localScale, unlike the position setters, which use world position.
	/// </summary>
	public static void SetScaleX(this Transform transform,float x)
	{
		Vector3 temp = new Vector3(x, transform.localScale.y, transform.localScale.z);
		transform.localScale = temp;
	}
	
	public static void SetScaleY(this Transform transform,float y)
	{
		Vector3 temp = new Vector3(transform.localScale.x, y, transform.localScale.z);
		transform.localScale = temp;
	}
	
	public static void SetScaleZ(this Transform transform,float z)
	{
		Vector3 temp = new Vector3(transform.localScale.x, transform.localScale.y, z);
		transform.localScale = temp;
	}

	public static void SetRotateX(this Transform transform,float x)
	{
		// Euler angles are read back from the quaternion, so the untouched axes may come back as
		// equivalent values in a different form.
		Vector3 temp = new Vector3(x, transform.eulerAngles.y, transform.eulerAngles.z);
		transform.eulerAngles = temp;
	}
	
	public static void SetRotateY(this Transform transform,float y)
	{
		Vector3 temp = new Vector3(transform.eulerAngles.x, y, transform.eulerAngles.z);
		transform.eulerAngles = temp;
	}
	
	public static void SetRotateZ(this Transform transform,float z)
	{
		Vector3 temp = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, z);
		transform.eulerAngles = temp;
	}
	
}

/// <summary>
/// Extensions that change one channel of a tk2dSprite's color and keep the other channels.
/// </summary>
public static class CSColor
{
	public static void SetAlpha(this tk2dSprite sprite,float a)
	{
		Color temp = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
		sprite.color = temp;
	}
	
	public static void SetRed(this tk2dSprite sprite,float r)
	{
		Color temp = new Color(r, sprite.color.g, sprite.color.b, sprite.color.a);
		sprite.color = temp;
	}
	
	public static void SetGreen(this tk2dSprite sprite,float g)
	{
		Color temp = new Color(sprite.color.r, g, sprite.color.b, sprite.color.a);
		sprite.color = temp;
	}
	
	public static void SetBlue(this tk2dSprite sprite,float b)
	{
		Color temp = new Color(sprite.color.r, sprite.color.g, b, sprite.color.a);
		sprite.color = temp;
	}
}
