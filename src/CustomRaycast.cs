/*
 * Lets a UI Image accept pointer hits only where its sprite is not fully transparent. Unity's
 * canvas raycaster calls IsRaycastLocationValid for each candidate point. The method maps the
 * screen point to a texel of the sprite, handling nine-slice borders for sliced images and plain
 * scaling for other types, and accepts the hit when that texel's alpha is above zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core.InternalControllers;

[RequireComponent(typeof(Image))]
public class CustomRaycast : MonoBehaviour, ICanvasRaycastFilter
{
    private Sprite _sprite;
    private Image _image;

    void Start()
    {
        if (_sprite == null || _image == null)
        {
            _sprite = GetComponent<Image>().sprite;
            _image = GetComponent<Image>();
        }
    }

    void Update()
    {

    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Re-read on every hit so that a sprite swapped after Start is used.
        _sprite = _image.sprite;
        var rt = (RectTransform)transform;
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            rt,
            sp, eventCamera, out localPos);

        // localPos is measured from the pivot, and adding pivot times size measures it from the
        // bottom-left corner instead. Example: width 200, pivot x 0.5 and localPos.x -100 give 0.
        float pivotLocalX = localPos.x + rt.pivot.x * rt.rect.width;
        float pivotLocalY = localPos.y + rt.pivot.y * rt.rect.height;
        Vector2 pivotLocalPosition = new Vector2(pivotLocalX, pivotLocalY);

        var textureRect = _sprite.textureRect;
        var rectTransform = rt.rect;
        int x = 0, y = 0;
        Vector4 border;

        switch (_image.type)
        {
            case Image.Type.Sliced:
                // Border holds left, bottom, right and top. Inside a border, texels map one to one
                // from that texture edge, and the stretched middle scales onto the middle strip.
                // Example: borders 10, rect 200, texture 64 wide at offset 0 and x 105 give
                // floor(10 + 95 / 180 * 44) = 33.
                border = _sprite.border;
                if (pivotLocalPosition.x < border.x)
                {
                    x = Mathf.FloorToInt(textureRect.x + pivotLocalPosition.x);
                }
                else if (pivotLocalPosition.x > rectTransform.width - border.z)
                {
                    x = Mathf.FloorToInt(
                        textureRect.x + textureRect.width - (rectTransform.width - pivotLocalPosition.x));
                }
                else
                {
                    x = Mathf.FloorToInt(textureRect.x + border.x + ((pivotLocalPosition.x - border.x)
                                                                     / (rectTransform.width - border.x - border.z)
                                                                     * (textureRect.width - border.x - border.z)));
                }

                if (pivotLocalPosition.y < border.y)
                {
                    y = Mathf.FloorToInt(textureRect.y + pivotLocalPosition.y);
                }
                else if (pivotLocalPosition.y > rectTransform.height - border.w)
                {
                    y = Mathf.FloorToInt(
                        textureRect.y + textureRect.height - (rectTransform.height - pivotLocalPosition.y));
                }
                else
                {
                    y = Mathf.FloorToInt(textureRect.y + border.y + ((pivotLocalPosition.y - border.y)
                                                                     / (rectTransform.height - border.y - border.w)
                                                                     * (textureRect.height - border.y - border.w)));
                }

                break;
            default:
                // Other types scale the whole rect onto the texture rect. Example: rect 200,
                // texture 64 wide at offset 0 and x 100 give column 32.
                x = Mathf.FloorToInt(textureRect.x + textureRect.width * pivotLocalPosition.x / rectTransform.width);
                y = Mathf.FloorToInt(textureRect.y + textureRect.height * pivotLocalPosition.y / rectTransform.height);
                break;
        }

        try
        {
            // GetPixel throws a UnityException on an unreadable texture. The catch then rejects
            // the hit and destroys this component, which ends alpha filtering for the Image.
            var color =  _sprite.texture.GetPixel(x, y);
            return color.a > 0;
        }
        catch (UnityException e)
        {
            Debug.LogError(
                "Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'" +
                e.Message);
            Destroy(this);
            return false;
        }
    }
}
