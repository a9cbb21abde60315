/*
 * Base class for the game's behaviours, giving short properties that read and write one part of
 * the transform's world position, local scale or z rotation, or the alpha of an attached sprite,
 * GUI texture or GUI text. Each setter rebuilds the whole vector or colour and keeps the other
 * parts. The alpha properties read 0 and ignore writes when their component is missing.
 */
using UnityEngine;
public class _Mono : MonoBehaviour
{
    #region Shortcuts
    /// <summary>
    /// Setters write world position, not localPosition, so on a parented object the local values
    /// change to keep the given world coordinate.
    /// </summary>
    public float x { get
        {
            return transform.position.x;
        } set {
            transform.position = new Vector3(value, transform.position.y, transform.position.z);
        }
    }

    public float y { get
        {
            return transform.position.y;
        }
        set
        {
            transform.position = new Vector3(transform.position.x, value, transform.position.z);
        }
    }

    public float z
    {
        get
        {
            return transform.position.z;
        }
        set
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, value);
        }
    }

    public Vector2 xy { get
        {
            return new Vector2(x, y);
        }
        set
        {
            transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public Vector3 xyz
    {
        get
        {
            return new Vector3(x, y, z);
        }
        set
        {
            transform.position = new Vector3(value.x, value.y, value.z);
        }
    }

    /// <summary>
    /// The scale shortcuts use localScale, unlike the position ones, and xys keeps the z scale.
    /// </summary>
    public Vector2 xys
    {
        get
        {
            return new Vector2(xs, ys);
        }
        set
        {
            transform.localScale = new Vector3(value.x, value.y, transform.localScale.z);
        }
    }

    public float xs
    {
        get
        {
            return transform.localScale.x;
        }
        set
        {
            transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z);
        }
    }

    public float ys
    {
        get
        {
            return transform.localScale.y;
        }
        set
        {
            transform.localScale = new Vector3(transform.localScale.x, value, transform.localScale.z);
        }
    }

    /// <summary>
    /// The getter returns the z Euler angle in Unity's 0 to 360 range. The setter replaces the
    /// whole rotation, so any x or y rotation is lost.
    /// </summary>
    public float angle
    {
        get
        {
            return transform.rotation.eulerAngles.z;
        }
        set
        {
            Quaternion q = Quaternion.identity;
            q.eulerAngles = new Vector3(0.0f, 0.0f, value);
            transform.rotation = q;
        }
    }

    /// <summary>
    /// Goes through the cached spriteRenderer below, so a read of 0 can mean either fully
    /// transparent or no SpriteRenderer.
    /// </summary>
    public float alpha
    {
        get
        {
            if (spriteRenderer != null)
            {
                return spriteRenderer.color.a;
            } else
            {
                return 0f;
            }
        }
        set {
            if (spriteRenderer != null)
            {
                Color c = spriteRenderer.color;
                spriteRenderer.color = new Color(c.r, c.g, c.b, value);
            }
        }
    }

    /// <summary>
    /// Looks the GUITexture up on every access instead of caching it.
    /// </summary>
    public float guiAlpha
    {
        get
        {
            if (GetComponent<GUITexture>() != null)
            {
                return GetComponent<GUITexture>().color.a;
            }
            else
            {
                return 0f;
            }
        }
        set
        {
            if (GetComponent<GUITexture>() != null)
            {
                Color c = GetComponent<GUITexture>().color;
                GetComponent<GUITexture>().color = new Color(c.r, c.g, c.b, value);
            }
        }
    }

    /// <summary>
    /// Reads and writes the alpha of the GUIText's material colour.
    /// </summary>
    public float guiTextAlpha
    {
        get
        {
            if (GetComponent<GUIText>() != null)
            {
                return GetComponent<GUIText>().material.color.a;
            }
            else
            {
                return 0f;
            }
        }
        set
        {
            if (GetComponent<GUIText>() != null)
            {
                Color c = GetComponent<GUIText>().material.color;
                GetComponent<GUIText>().material.color = new Color(c.r, c.g, c.b, value);
            }
        }
    }

    #endregion

    SpriteRenderer _spriteRenderer;
    public SpriteRenderer spriteRenderer
    {
        get
        {
            // GetComponent is repeated on each access until a SpriteRenderer is found. After that,
            // the cached reference is returned.
            if (_spriteRenderer == null)
            {
                _spriteRenderer = GetComponent<SpriteRenderer>();
            }
            return _spriteRenderer;
        }
    }
	
    /// <summary>
    /// Destroys the whole GameObject, not only this component, and Unity carries it out at the end
    /// of the frame.
    /// </summary>
    public void Destroy()
    {
        GameObject.Destroy(gameObject);
    }
}
