/*
 * Supplies the shared setup for text outline components. Awake builds a companion "(textoutline)"
 * object that copies this object's parent, layer, tag, scale, rotation and position. When the text
 * has a SetSortingLayer, the companion gets its own SetSortingLayer one order lower, so it sorts
 * just behind the text. GetCount and GetOffset give the unit offsets, 8, 12 or 16 of them
 * depending on OutlineType. Each offset is multiplied by OutLineWidth.
 */
using UnityEngine;

public class BaseTextOutline : MonoBehaviour
{
	public bool shouldReDrawOutline;

	protected GameObject textOutlineObject;

	protected Transform textOutlineTransform;

	protected SetSortingLayer textOutlineSortingLayer;

	public Color outlineColor = Color.black;

	public float OutLineWidth = 1f;

	public OutlineType OutlineType;

	private static Vector3 vector0;

	private static Vector3 vector1;

	private static Vector3 vector2;

	private static Vector3 vector3;

	private static Vector3 vector4;

	private static Vector3 vector5;

	private static Vector3 vector6;

	private static Vector3 vector7;

	private static Vector3 vector8;

	private static Vector3 vector9;

	private static Vector3 vector10;

	private static Vector3 vector11;

	private static Vector3 vector12;

	private static Vector3 vector13;

	private static Vector3 vector14;

	private static Vector3 vectorSimpleLast;

	private static Vector3 vectorNormalLast;

	private static Vector3 vectorStrongLast;

	protected float RecordCamFov;

	private const int COUNT_OUTLINEONLY = 8;

	private const int COUNT_WithLightShadow = 12;

	private const int COUNT_WithStrongShadow = 16;

	public GameObject TextOutlineObject
	{
		get
		{
			return this.textOutlineObject;
		}
	}

	/// <summary>
	/// Returns how many offsets GetOffset cycles through. The three OutlineType values map to 8, 12
	/// and 16, and any other value falls back to 8.
	/// </summary>
	public int GetCount()
	{
		int result = COUNT_OUTLINEONLY;
		switch (this.OutlineType)
		{
		case OutlineType.OutlineOnly:
			result = COUNT_OUTLINEONLY;
			break;
		case OutlineType.OutlineWithLightShadow:
			result = COUNT_WithLightShadow;
			break;
		case OutlineType.OutlineWithStrongShadow:
			result = COUNT_WithStrongShadow;
			break;
		}
		return result;
	}

	protected virtual void Awake()
	{
		Transform transform = base.transform;
		this.textOutlineObject = new GameObject(string.Format("{0}(textoutline)", base.gameObject.name));
		this.textOutlineObject.layer = base.gameObject.layer;
		this.textOutlineObject.tag = base.gameObject.tag;
		this.textOutlineTransform = this.textOutlineObject.transform;
		// The companion is a sibling, not a child, so it does not inherit this object's transform
		// later; it only matches it at creation.
		this.textOutlineTransform.parent = transform.parent;
		Vector3 position = transform.position;
		this.textOutlineTransform.localScale = transform.localScale;
		this.textOutlineTransform.localRotation = transform.localRotation;
		// World position is set after the parent is assigned, so the companion lands exactly on
		// the text even when the two have different local spaces.
		this.textOutlineTransform.position = position;
		if (base.gameObject != null)
		{
			SetSortingLayer component = base.gameObject.GetComponent<SetSortingLayer>();
			if (component != null)
			{
				string sortingLayerName = component.sortingLayerName;
				int orderInLayer = component.orderInLayer;
				this.textOutlineSortingLayer = this.textOutlineObject.AddComponent<SetSortingLayer>();
				this.textOutlineSortingLayer.sortingLayerName = sortingLayerName;
				// One order below the text places the outline behind it in the same sorting layer.
				// applyToChilds passes the setting on to whatever is later placed under the
				// companion.
				this.textOutlineSortingLayer.orderInLayer = orderInLayer - 1;
				this.textOutlineSortingLayer.applyToChilds = true;
			}
		}
	}

	/// <summary>
	/// The offsets form a ring around the text at rows +1, 0 and -1, then extend downward in pairs
	/// of columns at -1 and +1 down to row -5. This lower part is what the shadow types add.
	/// </summary>
	static BaseTextOutline()
	{
		global::BaseTextOutline.vector0 = new Vector3(0f, 1f, 0f);
		global::BaseTextOutline.vector1 = new Vector3(1f, 1f, 0f);
		global::BaseTextOutline.vector2 = new Vector3(-1f, 1f, 0f);
		global::BaseTextOutline.vector3 = new Vector3(1f, 0f, 0f);
		global::BaseTextOutline.vector4 = new Vector3(-1f, 0f, 0f);
		global::BaseTextOutline.vector5 = new Vector3(1f, -1f, 0f);
		global::BaseTextOutline.vector6 = new Vector3(-1f, -1f, 0f);
		global::BaseTextOutline.vector7 = new Vector3(1f, -2f, 0f);
		global::BaseTextOutline.vector8 = new Vector3(-1f, -2f, 0f);
		global::BaseTextOutline.vector9 = new Vector3(1f, -3f, 0f);
		global::BaseTextOutline.vector10 = new Vector3(-1f, -3f, 0f);
		global::BaseTextOutline.vector11 = new Vector3(1f, -4f, 0f);
		global::BaseTextOutline.vector12 = new Vector3(-1f, -4f, 0f);
		global::BaseTextOutline.vector13 = new Vector3(1f, -5f, 0f);
		global::BaseTextOutline.vector14 = new Vector3(-1f, -5f, 0f);
		global::BaseTextOutline.vectorSimpleLast = new Vector3(0f, -2f, 0f);
		global::BaseTextOutline.vectorNormalLast = new Vector3(0f, -4f, 0f);
		global::BaseTextOutline.vectorStrongLast = new Vector3(-1f, -5f, 0f);
	}

	/// <summary>
	/// Wraps i with the current count. The slot just before the wrap is replaced so the shape
	/// closes under the text: with count 8, slot 7 gives (0,-2); with count 12, slot 11 gives
	/// (0,-4); with count 16, slot 15 gives (-1,-5). Worked example: OutLineWidth 2,
	/// OutlineWithLightShadow, i = 23 gives slot 11, so the result is (0,-8,0).
	/// </summary>
	protected Vector3 GetOffset(int i)
	{
		Vector3 zero = Vector3.zero;
		int count = this.GetCount();
		switch (i % count)
		{
		case 0:
			zero = global::BaseTextOutline.vector0;
			break;
		case 1:
			zero = global::BaseTextOutline.vector1;
			break;
		case 2:
			zero = global::BaseTextOutline.vector2;
			break;
		case 3:
			zero = global::BaseTextOutline.vector3;
			break;
		case 4:
			zero = global::BaseTextOutline.vector4;
			break;
		case 5:
			zero = global::BaseTextOutline.vector5;
			break;
		case 6:
			zero = global::BaseTextOutline.vector6;
			break;
		case 7:
			zero = ((count == COUNT_OUTLINEONLY) ? global::BaseTextOutline.vectorSimpleLast : global::BaseTextOutline.vector7);
			break;
		case 8:
			zero = global::BaseTextOutline.vector8;
			break;
		case 9:
			zero = global::BaseTextOutline.vector9;
			break;
		case 10:
			zero = global::BaseTextOutline.vector10;
			break;
		case 11:
			zero = ((count == COUNT_WithLightShadow) ? global::BaseTextOutline.vectorNormalLast : global::BaseTextOutline.vector11);
			break;
		case 12:
			zero = global::BaseTextOutline.vector12;
			break;
		case 13:
			zero = global::BaseTextOutline.vector13;
			break;
		case 14:
			zero = global::BaseTextOutline.vector14;
			break;
		case 15:
			zero = global::BaseTextOutline.vectorStrongLast;
			break;
		// Reached only when i is negative, because C# then gives a negative remainder. The offset
		// is zero in that case.
		default:
			zero = Vector3.zero;
			break;
		}
		return this.OutLineWidth * zero;
	}
}
