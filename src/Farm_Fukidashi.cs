/*
 * Forwards each tap to the linked BaseFarmObject when one is assigned, and sets its own field type
 * and scale-up values in Start.
 */
using UnityEngine;

public class Farm_Fukidashi : BaseFarmObject {
	public BaseFarmObject spiritBaseFarmObjectClass;

	// Use this for initialization
	void Start () {
		setFieldType(Field_Define.FIELD_TYPE.FIELD_FUKIDASHI);
		scaleUpRate = 2;
		scaleUpSpeed = 8;
	}

	public override void Tapped()
	{
		if (spiritBaseFarmObjectClass != null) {
			spiritBaseFarmObjectClass.Tapped();
		}
	}
}
