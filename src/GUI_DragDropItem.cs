/*
 * Stores the drop message, callback function name and item type for a draggable item, and sets its
 * sprite name and optional tint. It requires a DragDropItem_SelteRia component on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(DragDropItem_SelteRia))]
public class GUI_DragDropItem : MonoBehaviour {

    public GUI_Piperepresentation guipiperepresentation;

    public string dropMessage;
    public UISprite sprite;

    public string dropMessageFunction;

    public DragDropItemTye dragDropItemType;

    public void Init(string _dropMessageFunction, string _dropMessage, string _spriteName, DragDropItemTye _dragDropItemType)
    {
        // Passes black, which the overload below treats as "no tint".
        Init(_dropMessageFunction, _dropMessage, _spriteName, _dragDropItemType, Color.black);
    }
    public void Init(string _dropMessageFunction, string _dropMessage, string _spriteName, DragDropItemTye _dragDropItemType, Color _color)
    {
        dropMessageFunction = _dropMessageFunction;
        dragDropItemType = _dragDropItemType;
        dropMessage = _dropMessage;
        sprite.spriteName = _spriteName;

        // Black leaves the sprite's current colour in place. As a result, pure black can never be
        // applied as a tint through Init.
        if (_color != Color.black)
        {
            sprite.color = _color;
        }
       
    }

}
