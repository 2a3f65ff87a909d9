/*
 * Scales a sprite every frame so its width fills the orthographic camera's view. For example, size
 * 5 on a 1920x1080 screen gives a view width of 17.78 units, so an 8.89-unit sprite scales by 2.
 */
using UnityEngine;

public class SpriteResizer : MonoBehaviour
{
	[SerializeField]
	private Camera cameraTarget;

	private void Update()
	{
		ResizeSpriteToScreen();
	}

	void ResizeSpriteToScreen()
	{
		var sr = GetComponent<SpriteRenderer>();
		if (sr == null) return;

		transform.localScale = new Vector3(1, 1, 1);

		var width = sr.sprite.bounds.size.x;
		var height = sr.sprite.bounds.size.y;

		var worldScreenHeight = cameraTarget.orthographicSize * 2f;
		var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		transform.localScale = new Vector2(1, 1) * (worldScreenWidth / width);
	}
}
