/*
 * A pooled shadow image that fades from startColor to endColor over about 1.25 s after Create or
 * Init and then follows its target. The first setSizeAndPosition after either call places and
 * sizes it at once. Later calls make Update glide its position and width to the new values over
 * about 0.37 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class StackCellShadow : PooledMonobehaviour {
    public RectTransform rectTransform;
    public Image image;
    float color_dt, move_dt;
    Vector3 startPosition = new Vector3(0, 0, 0);
    Vector3 endPosition = new Vector3(0, 0, 0);
    Vector2 startSize = new Vector2(0, 0);
    Vector2 endSize = new Vector2(0, 0);

    [SerializeField] private Color startColor, endColor;

    bool firstCreate;

    public StackCellShadow Create(Transform parent)
    {
        StackCellShadow shadow = Get<StackCellShadow>(parent);
        shadow.color_dt = 0f;
        // Starting move_dt above 1 keeps Update from moving the shadow until a later
        // setSizeAndPosition sets it to 0.
        shadow.move_dt = 10f;
        shadow.image.color = startColor;
        shadow.firstCreate = true;
        return shadow;
    }

    public void Init()
    {
        color_dt = 0f;
        move_dt = 10f;
        image.color = startColor;
        firstCreate = true;
    }

    public void setSizeAndPosition(Vector3 position, float Width, float Height)
    {
        if (firstCreate)
        {
            transform.localPosition = position;
            endSize.x = Width;
            endSize.y = Height;
            rectTransform.sizeDelta = endSize;
            firstCreate = false;
        }
        else
        {
            move_dt = 0f;
            startPosition = transform.localPosition;
            endPosition = position;

            startSize = rectTransform.sizeDelta;
            // Only the width is animated; endSize.y keeps the height from the first call.
            endSize.x = Width;
        }
    }

    private void Update()
    {
        if (color_dt <= 1.0f)
        {
            // At 0.8 per second the factor reaches 1 after 1.25 s, and from then on the colour is
            // left at endColor.
            color_dt += Time.deltaTime * 0.8f;
            image.color = Color.Lerp(startColor, endColor, color_dt);
        }
        if (!firstCreate)
        {
            if (move_dt <= 1.0f)
            {
                move_dt += Time.deltaTime * 2.7f;
                transform.localPosition = Vector3.Lerp(startPosition, endPosition, move_dt);
                rectTransform.sizeDelta = Vector2.Lerp(startSize, endSize, move_dt);
            }
        }
    }
}
