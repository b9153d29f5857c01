using UnityEngine;

/// <summary>
/// The hook skill's projectile. It flies the way its root faces until it catches a fighter, hits
/// a block or reaches maxLength; a caught fighter is pulled to the caster.
/// </summary>
public class Hook : MonoBehaviour
{
	[HideInInspector]
	public BasePlayerController fromPlayer;
	[HideInInspector]
	public Vector3 startPoint;

	public float speed = 15f;
	public float maxLength = 6f;

	private BasePlayerController target;
	private bool isHit = false;
	private bool isFree = false;

	void Update()
	{
		if (isFree)
		{
			return;
		}

		if (!fromPlayer || (isHit && !target))
		{
			SetIsFree(true);
			return;
		}

		float step = speed * Time.deltaTime;

		if (isHit)
		{
			// The caught fighter is pulled toward the caster, the hook with it.
			Vector3 pos = target.transform.position;
			float x = Mathf.MoveTowards(pos.x, fromPlayer.transform.position.x, step);
			target.transform.position = new Vector3(x, pos.y, pos.z);
			transform.position += new Vector3(x - pos.x, 0f, 0f);

			if (Mathf.Abs(x - fromPlayer.transform.position.x) <= 1.5f)
			{
				SetIsFree(true);
			}
		}
		else
		{
			transform.position += new Vector3(Mathf.Sign(transform.localScale.x) * step, 0f, 0f);

			if (Mathf.Abs(transform.position.x - startPoint.x) >= maxLength)
			{
				SetIsFree(true);
			}
		}
	}

	public void Hit(BasePlayerController value)
	{
		target = value;
		isHit = true;

		if (fromPlayer)
		{
			fromPlayer.HookOnMe();
		}
	}

	public void HitOnBlock()
	{
		SetIsFree(true);
	}

	public bool GetIsFree()
	{
		return isFree;
	}

	/// <summary>
	/// A free hook lets go of its fighter and is removed. The object is hidden at once and kept a
	/// second longer, so the caster's CheckHook still finds it and reads it free.
	/// </summary>
	public void SetIsFree(bool value)
	{
		isFree = value;

		if (isFree)
		{
			if (target)
			{
				target.EndHook();
			}
			target = null;

			gameObject.SetActive(false);
			Destroy(gameObject, 1f);
		}
	}
}
