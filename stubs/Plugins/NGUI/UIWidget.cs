// Stand-in for NGUI (Tasharen's UI kit for Unity): only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: what a tween of alpha acts on.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

/// <summary>A drawn element: colour, size and depth are held; nothing is rendered.</summary>
public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	/// <summary>The draw call that renders this widget; none is ever built here.</summary>
	[NonSerialized] public UIDrawCall drawCall;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width { get { return mWidth; } set { mWidth = value; } }

	public int height { get { return mHeight; } set { mHeight = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>Fits the box collider on this object to the widget's size.</summary>
	public void ResizeCollider()
	{
		if (NGUITools.GetActive(this))
		{
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null)
			{
				box.size = new Vector3(mWidth, mHeight, 0f);
			}
		}
	}
}

public class UILabel : UIWidget
{
	/// <summary>Given each new text; what it returns is the text the label keeps.</summary>
	public delegate string TextChange(string text);

	public TextChange OnTextChange;

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null)
			{
				value = "";
			}
			if (OnTextChange != null)
			{
				value = OnTextChange(value);
			}
			mText = value;
		}
	}

	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	/// <summary>The atlas entry for spriteName, or null when the atlas lacks it.</summary>
	public UISpriteData GetAtlasSprite()
	{
		return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
	}

	/// <summary>Takes the size of the sprite's atlas entry.</summary>
	public void MakePixelPerfect()
	{
		UISpriteData sp = GetAtlasSprite();
		if (sp != null)
		{
			mWidth = sp.width;
			mHeight = sp.height;
		}
	}
}

/// <summary>One sprite's entry in an atlas.</summary>
[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width = 0;
	public int height = 0;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Material material;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public Material spriteMaterial { get { return material; } }

	public List<UISpriteData> spriteList { get { return mSprites; } }

	public UISpriteData GetSprite(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			foreach (UISpriteData sp in mSprites)
			{
				if (sp != null && sp.name == name)
				{
					return sp;
				}
			}
		}
		return null;
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;

	/// <summary>The texture set on the widget, else its material's.</summary>
	public Texture mainTexture
	{
		get
		{
			if (mTexture != null)
			{
				return mTexture;
			}
			return mMat != null ? mMat.mainTexture : null;
		}
		set { mTexture = value; }
	}

	public Material material { get { return mMat; } set { mMat = value; } }

	public Shader shader { get { return mShader; } set { mShader = value; } }
}

public class UIFont : MonoBehaviour
{
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}

	public int renderQueue = 3000;
}

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}
}
