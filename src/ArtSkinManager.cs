/*
 * Holds the skin sprite arrays set in the inspector and exposes them through static getters that
 * reach the instance stored in the static field I. Awake assigns I, so the getters need that Awake
 * to have run first. Each lookup wraps its index with a modulo over the array or list length, so
 * an id past the end cycles back to the start. Null or empty data returns null instead of a
 * sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArtSkinManager : MonoBehaviour
{
	public int chapterSkinOffset;

	/// <summary>
	/// Menu backgrounds (the Russian comment says so), picked by id through GetBackground.
	/// </summary>
	public Sprite[] backgrounds; //фоны меню

	/// <summary>
	/// Blurred level backgrounds (per the Russian comment), picked by id through GetBackgroundBlur.
	/// </summary>
	public Sprite[] backgroundsBlur;//размытые фоны уровня
	public List<GameElementSkinList> gameElements;
	public int characterSkinOffset;
	public List<GameElementSkinListList> characterWin;
	public Sprite[] characterLobby;
	public int cellSkinOffset;
	public Sprite[] cells;
	public Sprite[] cellFloor;
	public Sprite[] cellComplited;
	public int chestSkinOffset;
	public Sprite[] chests;

	public static ArtSkinManager I;
	void Awake ()
	{
		I = this;
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	public static int GetChapterOffset ()
	{
		return I.chapterSkinOffset;
	}
	public static int GetCellOffset ()
	{
		return I.cellSkinOffset;
	}
	public static int GetCharacterOffset ()
	{
		return I.characterSkinOffset;
	}
	public static int GetChestOffset ()
	{
		return I.chestSkinOffset;
	}

	/// <summary>
	/// Returns null for a null or empty array; otherwise wraps the position, so with 3 sprites,
	/// position 7 gives index 7 % 3 = 1.
	/// </summary>
	static Sprite GetSpriteFromArray (Sprite[] _array, int _pos)
	{
		Sprite sprite = null;
		if (_array != null && _array.Length > 0) {
			sprite = _array [_pos % _array.Length];
		} 
		return sprite;
	}
	public static Sprite GetBackground (int _id)
	{
		return GetSpriteFromArray (I.backgrounds, _id);
	}
	public static Sprite GetBackgroundBlur (int _id)
	{
		return GetSpriteFromArray (I.backgroundsBlur, _id);
	}

	/// <summary>
	/// _id picks the skin list and _id2 picks the sprite inside it, each wrapped by its length.
	/// With 4 lists, _id 5 selects list 1.
	/// </summary>
	public static Sprite GetGameElement (int _id, int _id2)
	{
		if (I.gameElements.Count > 0) {
			GameElementSkinList element = I.gameElements [_id % I.gameElements.Count];
			if (element.skins.Length > 0) {
				return GetSpriteFromArray (element.skins, _id2 % element.skins.Length);
			} else {
				return null;
			}
		} else {
			return null;
		}
	}

	/// <summary>
	/// Uses the cell skin offset as the index itself, so the cell, floor and completed sprites
	/// share one position in their three arrays.
	/// </summary>
	public static Sprite GetCell ()
	{
		return GetSpriteFromArray (I.cells, I.cellSkinOffset);
	}

	public static Sprite GetCellFloor ()
	{
		return GetSpriteFromArray (I.cellFloor, I.cellSkinOffset);
	}
	public static Sprite GetCellComplited ()
	{
		return GetSpriteFromArray (I.cellComplited, I.cellSkinOffset);
	}

	public static Sprite GetChest ()
	{
		return GetSpriteFromArray (I.chests, I.chestSkinOffset);
	}

	/// <summary>
	/// The outer set is chosen by the character skin offset, not by an argument; _id then picks the
	/// inner list and _id2 the sprite, each wrapped by its length.
	/// </summary>
	public static Sprite GetCharacterWin (int _id, int _id2)
	{
		if (I.characterWin.Count > 0) {
			GameElementSkinListList element = I.characterWin [GetCharacterOffset () % I.characterWin.Count];
			GameElementSkinList innerElement = element.lists.Length > 0 ? element.lists [_id % element.lists.Length] : null;
			if (innerElement != null && innerElement.skins.Length > 0) {	
				return GetSpriteFromArray (innerElement.skins, _id2 % innerElement.skins.Length);
			} else {
				return null;
			}
		} else {
			return null;
		}
	}
	public static Sprite GetCharacterLobby ()
	{
		if (I.characterLobby.Length > 0) {
			return GetSpriteFromArray (I.characterLobby, GetCharacterOffset () % I.characterLobby.Length);
		} else {
			return null;
		}
	}
}
