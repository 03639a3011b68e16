/*
 * Lays out a string as a row of tk2d sprites, one per character, taking textures from the mFont
 * collection chosen by mFontType. Each texture is named after its character, plus STR_CHINESE in
 * CHINESE mode. SetNumber builds or reuses the sprite array, places the sprites left to right with
 * a gap, then shifts the row by the anchor type. When DIGITS_NUM is positive, DigitsCorrection
 * shrinks strings longer than that count and lays them out again. The other methods read or adjust
 * the sprites that SetNumber leaves in mSprite, so they expect it to have run first.
 */
using UnityEngine;

public class NumberSpriteManager : MonoBehaviour{

    //アンカーの種類
    public enum ANCHOR_TYPE
    {
        LEFT = 0,
        RIGHT,
        CENTER,
    };
    //フォントの種類
    public enum FONT_TYPE
    {
        NORMAL = 0,
        /// <summary>
        /// MAX is the SetNumber default meaning keep the current type; it is not an index into
        /// mFont.
        /// </summary>
        MAX,
    };
    //スプライトの大きさ
    public enum SPRITE_TYPE
    {
        NORMAL = 0,
        CHINESE,
        MAX,
    };

    //全フォント一覧
    public tk2dSpriteCollectionData[] mFont;

    /// <summary>
    /// Appended to each character to form texture names in CHINESE mode, and split off again by
    /// GetNumber.
    /// </summary>
    public const string STR_CHINESE = "_ch";

    //使用スプライトの大きさ
    public SPRITE_TYPE mSpriteType;

    //使用フォント
    public FONT_TYPE mFontType;

    //スプライトの予備
    public tk2dSpriteController mSpritePref;

    //スプライトの配列
    [SerializeField]
    private tk2dSpriteController[] mSprite;

    //計算用Vector3
    private Vector3 mCalcVector3 = Vector3.zero;

    //桁揃え
    [SerializeField]
    private int DIGITS_NUM = -1;

    /// <summary>
    /// Applied only when a sprite is instantiated; reused sprites keep their colour, and
    /// SetFontColor changes this value for later instantiations only.
    /// </summary>
    [SerializeField]
    private Color FONT_COLOR = Color.white;

    //アンカーステイタス
    public ANCHOR_TYPE mAnchorType;

    //スプライトのサイズ
    public float SIZE;

    //文字間のスペース
    [SerializeField]
    private float STR_SPACE;
    /// <summary>
    /// Working gap between characters: SetNumber sets it from the argument or STR_SPACE, and
    /// DigitsCorrection multiplies it down.
    /// </summary>
    private float mStrSpace;

    //数字のテキスト
    public string NUM;

    //すぐに生成する
    public bool CREATE_FLG;

    /// <summary>
    /// Character count of the last SetNumber string; DigitsCorrection lays out only this many
    /// sprites even when mSprite is longer.
    /// </summary>
    private int mDigitsNum;

    /// <summary>
    /// Scale used by the last layout; DigitsCorrection multiplies it, so calling DigitsCorrection
    /// again without SetNumber shrinks the row further.
    /// </summary>
    private float mFontScale;

    void Awake()
    {
        // SetNumber is called with every default here, so the row is built from the inspector
        // values NUM, SIZE and STR_SPACE.
        if (CREATE_FLG)
        {
            SetNumber();
        }
    }

    /// <summary>
    /// フォントを変更し表示位置を整えスケールを変更する
    /// </summary>
    /// <param name="_num">数字のテキスト</param>
    /// <param name="_scale">数字のサイズ</param>
    /// <param name="_strSpace">数字の間隔</param>
    /// <param name="_fontType">数字のフォント</param>
    /// <param name="_spriteType">スプライトのサイズ</param>
    public void SetNumber(string _num = "null", float _scale = -1.0f, float _strSpace = -1.0f,
     FONT_TYPE _fontType = FONT_TYPE.MAX, SPRITE_TYPE _spriteType = SPRITE_TYPE.MAX)
    {
        // Each argument has a sentinel that falls back to stored state: MAX keeps the current font
        // or sprite type, a negative scale uses SIZE, the string "null" uses NUM, and a negative
        // gap uses STR_SPACE. Font and sprite type overwrite their fields and persist into later
        // calls.
        if (_fontType != FONT_TYPE.MAX)
        {
            mFontType = _fontType;
        }
        if (_spriteType != SPRITE_TYPE.MAX)
        {
            mSpriteType = _spriteType;
        }
        if (_scale < 0.0f)
        {
            _scale = SIZE;
        }
        if (_num == "null")
        {
            _num = NUM;
        }
        if (_strSpace < 0.0f)
        {
            _strSpace = STR_SPACE;
        }
        mStrSpace = _strSpace;

        //数字の配列に応じて入れなおす

        if (mSprite == null)
        {
            // One slot per character; an empty string gives an empty array and no sprites.
            mSprite = new tk2dSpriteController[_num.Length];
        }
        //数字のほうがすくない時は0のオブジェクトを削除しなおす
        else if (mSprite.Length < _num.Length)
        {
            // All old sprites are destroyed and a fresh array is built, so every sprite below is
            // instantiated anew; an empty serialized array also takes this branch for any
            // non-empty string.
            for (int num = 0; num < mSprite.Length; num++)
            {
                if (mSprite[num] != null)
                {
                    Destroy(mSprite[num].gameObject);
                }
            }
            mSprite = new tk2dSpriteController[_num.Length];
        }
        else
        {
            // The array is kept. Every sprite is hidden, and the loop below shows only the first
            // _num.Length again, so any extra sprites stay hidden.
            for (int num = 0; num < mSprite.Length; num++)
            {
                if (mSprite[num] != null)
                {
                    mSprite[num].gameObject.SetActive(false);
                    // Dividing the scale by its x component puts x back to 1, e.g. (2, 3) becomes
                    // (1, 1.5). This undoes the last multiply by _scale so the one below does not
                    // compound.
                    mSprite[num].Scale /= mSprite[num].Scale.x;
                }
            }
        }

        //文字列ぶんループ
        float create_string_size = 0;
        // mCalcVector3 is the running offset for the next sprite, starting at the local origin.
        mCalcVector3 = Vector3.zero;
        for (int num_count = 0; num_count < _num.Length; num_count++)
        {

            //まだそのスプライトがない場合は生成
            if (mSprite[num_count] != null)
            {
                mSprite[num_count].transform.localPosition = mCalcVector3;
                mSprite[num_count].gameObject.SetActive(true);
                mSprite[num_count].SetCollectionData(mFont[(int)mFontType]);
            }
            else
            {
                // The font is set on the prefab before cloning so the clone starts with that
                // collection; this also changes mSpritePref itself.
                mSpritePref.SetCollectionData(mFont[(int)mFontType]);
                mSprite[num_count] = Instantiate(mSpritePref, Vector3.zero, Quaternion.identity) as tk2dSpriteController;
                mSprite[num_count].transform.parent = transform;
                mSprite[num_count].transform.localPosition = mCalcVector3;
                mSprite[num_count].transform.SetLocalScale(1, 1, 1);
                mSprite[num_count].SpriteColor = FONT_COLOR;
            }

            //スプライトの大きさによって生成する名前を変更
            if (mSpriteType == SPRITE_TYPE.CHINESE)
            {
                // For example, character '7' selects texture "7_ch" in CHINESE mode and "7"
                // otherwise.
                mSprite[num_count].TextureName = _num[num_count].ToString() + STR_CHINESE;
            }
            else
            {
                mSprite[num_count].TextureName = _num[num_count].ToString();
            }

            // Each sprite sits at the running offset plus half its width, then the offset advances
            // by its width plus the gap. With two characters 20 wide and a gap of 4, the positions
            // are 10 and 34, and create_string_size reaches 48.
            mSprite[num_count].Scale *= _scale;
            mSprite[num_count].transform.AddLocalPositionX((mSprite[num_count].GetSize().x) * 0.5f);
            mCalcVector3.x += mSprite[num_count].GetSize().x + mStrSpace;
            create_string_size += mSprite[num_count].GetSize().x + mStrSpace;
        }
        // The loop also added a gap after the last character; removing it leaves 44 in the
        // example.
        create_string_size -= mStrSpace;

        //アンカーステイタスに合わせて表示位置をずらす
        switch (mAnchorType)
        {
            // LEFT moves every sprite right by the first sprite's width, giving 30 and 54 in the
            // example.
            case ANCHOR_TYPE.LEFT:
                for (int sprite_count = 0; sprite_count < _num.Length; sprite_count++)
                {
                    mSprite[sprite_count].transform.AddLocalPositionX(mSprite[0].GetSize().x);
                }
                break;

            // RIGHT moves the row left by its whole width, giving -34 and -10 in the example.
            case ANCHOR_TYPE.RIGHT:
                for (int sprite_count = 0; sprite_count < _num.Length; sprite_count++)
                {
                    mSprite[sprite_count].transform.AddLocalPositionX(-create_string_size);
                }
                break;

            // CENTER moves the row left by half its width, giving -12 and 12, symmetric about the
            // origin.
            case ANCHOR_TYPE.CENTER:
                for (int sprite_count = 0; sprite_count < _num.Length; sprite_count++)
                {
                    mSprite[sprite_count].transform.AddLocalPositionX(-(create_string_size * 0.5f));
                }
                break;

            default:
                break;


        }
        mDigitsNum = _num.Length;

        mFontScale = _scale;

        // DIGITS_NUM at or below 0 (default -1) leaves the correction off.
        if (DIGITS_NUM > 0)
            DigitsCorrection(DIGITS_NUM);
    }

    /// <summary>
    ///桁そろえ
    /// </summary>
    /// <param name="_digits"></param>
    public void DigitsCorrection(int _digits)
    {
        // Strings that already fit in _digits characters keep their layout; longer ones have scale
        // and gap shrunk by _digits / mDigitsNum.
        if (mDigitsNum <= _digits)
            return;
        
        // For example, 5 characters with _digits 4, scale 1 and gap 5 give a factor of 0.8, so the
        // scale becomes 0.8 and the gap 4.
        mFontScale *= (float)_digits / (float)mDigitsNum;
        mStrSpace *= (float)_digits / (float)mDigitsNum;

        float create_string_size = 0;

        mCalcVector3 = Vector3.zero;
        for (int num_count = 0; num_count < mDigitsNum; num_count++)
        {
            
            // The same x-to-1 reset as in SetNumber, so mFontScale replaces the current scale
            // instead of multiplying it.
            mSprite[num_count].Scale /= mSprite[num_count].Scale.x;
            mSprite[num_count].Scale *= mFontScale;

            // Positions are reset to the running offset before the half-width shift, so the
            // offsets applied by SetNumber are not stacked.
            mSprite[num_count].transform.localPosition = mCalcVector3;
            mSprite[num_count].transform.AddLocalPositionX((mSprite[num_count].GetSize().x) * 0.5f);
            mCalcVector3.x += mSprite[num_count].GetSize().x + mStrSpace;
            create_string_size += mSprite[num_count].GetSize().x + mStrSpace;
        }
        create_string_size -= mStrSpace;

        //アンカーステイタスに合わせて表示位置をずらす
        switch (mAnchorType)
        {
            // The same anchor shifts as SetNumber, applied to the first mDigitsNum sprites at
            // their shrunk sizes.
            case ANCHOR_TYPE.LEFT:
                for (int sprite_count = 0; sprite_count < mDigitsNum; sprite_count++)
                {
                    mSprite[sprite_count].transform.AddLocalPositionX(mSprite[0].GetSize().x);
                }
                break;

            case ANCHOR_TYPE.RIGHT:
                for (int sprite_count = 0; sprite_count < mDigitsNum; sprite_count++)
                {
                    mSprite[sprite_count].transform.AddLocalPositionX(-create_string_size);
                }
                break;

            case ANCHOR_TYPE.CENTER:
                for (int sprite_count = 0; sprite_count < mDigitsNum; sprite_count++)
                {
                    mSprite[sprite_count].transform.AddLocalPositionX(-(create_string_size * 0.5f));
                }
                break;

            default:
                break;
        }


    }


    /// <summary>
    /// フォントを変更する
    /// </summary>
    /// <param name="_font"></param>
    public void SetFont(FONT_TYPE _font)
    {
        // Existing sprites switch collection at once, hidden ones included, and storing mFontType
        // makes later SetNumber calls use it too; _font must be a real font, not MAX.
        if (mSprite != null)
        {
            for (int num = 0; num < mSprite.Length; num++)
            {
                if (mSprite[num] != null)
                {
                    mSprite[num].SetCollectionData(mFont[(int)_font]);
                }
            }
        }
        mFontType = _font;
    }

    /// <summary>
    /// 透明度を変更する
    /// </summary>
    /// <param name="_alpha"></param>
    public void SetAlpha(float _alpha)
    {
        // Touches every slot, hidden sprites included, so mSprite must already be filled, as
        // SetNumber leaves it.
        for (int num = 0; num < mSprite.Length; num++)
        {
            mSprite[num].ColorA = _alpha;
        }
    }

    //色を変える
    public void SetColor(Color _color)
    {
        // Recolours the existing sprites but leaves FONT_COLOR unchanged, so sprites instantiated
        // later still take FONT_COLOR.
        for (int num = 0; num < mSprite.Length; num++)
        {
            mSprite[num].SpriteColor = _color;
        }
    }

    /// <summary>
    /// 次から生成する時の色を変える
    /// </summary>
    /// <param name="_color">色</param>
    public void SetFontColor(Color _color)
    {
        FONT_COLOR = _color;
    }

    /// <summary>
    /// トランスフォームを取得
    /// </summary>
    /// <param name="_no">何文字目か -1なら自身</param>
    public Transform GetTransform(int _no = -1)
    {
        // The sprite's transform is returned only for an in-range index whose sprite exists and is
        // active; every other case, including -1, gets this object's transform.
        if(mSprite != null){
                if(_no != -1)
                {
                    if(_no < mSprite.Length){
                        if(mSprite[_no] != null && mSprite[_no].gameObject.activeSelf){
                            return mSprite[_no].transform; 
                        }
                    }
                }
            }
            
            return this.transform;
    }


    /// <summary>
    /// 数字を取得
    /// </summary>
    /// <param name="_no"></param>
    /// <returns></returns>
    public int GetNumber(int _no = -1)
    {
        if (mSprite != null)
        {
            if (_no != -1)
            {
                if (_no < mSprite.Length)
                {
                    if (mSprite[_no] != null && mSprite[_no].gameObject.activeSelf)
                    {
                        if (mSpriteType == SPRITE_TYPE.CHINESE)
                        {
                            // In CHINESE mode the suffix is split off first, so "7_ch" gives 7. A
                            // failed check returns 0, which looks the same as a shown 0, and
                            // int.Parse throws if the shown character is not a digit.
                            string[] loca_eng = mSprite[_no].TextureName.Split(new string[] { STR_CHINESE }, System.StringSplitOptions.None);
                            return int.Parse(loca_eng[0]);
                        }
                        else
                        {
                            return int.Parse(mSprite[_no].TextureName);
                        }
                    }
                }
            }
        }

        return 0;
    }


    /// <summary>
    /// 横幅の中央位置を返す
    /// </summary>
    /// <param name="_no">何文字目か -1なら全体の中央</param>
    /// <returns></returns>
    public Vector3 GetCenterPos(int _no = -1)
    {
        if (mSprite != null)
        {
            // An index at or past mSprite.Length fails this test and falls to the whole-row
            // midpoint below. A valid index whose sprite is hidden returns this object's position.
            if (_no != -1 && _no < mSprite.Length)
            {
                if (mSprite[_no] != null && mSprite[_no].gameObject.activeSelf)
                {
                    return mSprite[_no].transform.position;
                }
            }
            else
            {
                // Without an index, returns the midpoint between the first sprite and the last
                // shown one before the first hidden one, or the last sprite if all are shown.
                for (int num = 0; num < mSprite.Length; num++)
                {
                    if (mSprite[num] == null || mSprite[num].gameObject.activeSelf == false)
                    {
                        if (num == 0)
                        {
                            return transform.position;
                        }
                        // p0 - (p0 - pk) / 2 equals (p0 + pk) / 2 in world space; for example, a
                        // first sprite at x -12 and a last shown sprite at 12 give 0.
                        return (mSprite[0].transform.position - (mSprite[0].transform.position - mSprite[num - 1].transform.position) / 2.0f);
                    }
                    else if (num == mSprite.Length - 1)
                    {
                        return (mSprite[0].transform.position - (mSprite[0].transform.position - mSprite[mSprite.Length - 1].transform.position) / 2.0f);
                    }
                }
            }
        }

        return transform.position;
    }


    /// <summary>
    /// 横幅のみデータを変更し位置を変更
    /// </summary>
    /// <param name="_scale">横幅の倍率</param>
    public void SetWidthScale(float _scale)
    {
        // Multiplies each sprite's x scale by _scale and moves it in world space so the row closes
        // up toward its anchor. Each sprite shrinks by d = Size.x * (1 - _scale) and moves by d
        // times its slot distance from the anchored end. Hidden slots are counted too, and
        // repeated calls compound.
        for (int num = 0; num < mSprite.Length; num++)
        {
            mCalcVector3 = mSprite[num].transform.position;
            switch (mAnchorType)
            {
                case ANCHOR_TYPE.LEFT:
                    // LEFT: sprite num moves left by num slots, so the first sprite stays put.
                    mCalcVector3.x -= num * ((mSprite[num].Size.x - mSprite[num].Size.x * _scale));
                    break;
                case ANCHOR_TYPE.CENTER:
                    // CENTER with an even count: with 4 sprites the shifts are +1.5d, +0.5d, -0.5d
                    // and -1.5d, closing in on the middle gap.
                    if (mSprite.Length % 2 == 0)
                    {
                        if (num <= (mSprite.Length / 2) - 1)
                        {
                            mCalcVector3.x += ((mSprite.Length / 2) - 1 - num + 0.5f) * ((mSprite[num].Size.x - mSprite[num].Size.x * _scale));
                        }
                        else
                        {
                            mCalcVector3.x -= ((num - (mSprite.Length / 2)) + 0.5f) * ((mSprite[num].Size.x - mSprite[num].Size.x * _scale));
                        }
                    }
                    else
                    {
                        // Odd count: the middle sprite at index Length / 2 is not moved; with 3
                        // sprites the shifts are +d, 0 and -d.
                        if (num < (mSprite.Length / 2))
                        {
                            mCalcVector3.x += ((mSprite.Length / 2) - 0 - num + 0) * ((mSprite[num].Size.x - mSprite[num].Size.x * _scale));
                        }
                        else if (num > (mSprite.Length / 2))
                        {
                            mCalcVector3.x -= ((num - (mSprite.Length / 2))) * ((mSprite[num].Size.x - mSprite[num].Size.x * _scale));
                        }
                    }
                    break;
                case ANCHOR_TYPE.RIGHT:
                    // RIGHT: the last sprite stays, and sprite num moves right by its slot count
                    // from the end.
                    mCalcVector3.x += (mSprite.Length - 1 - num) * ((mSprite[num].Size.x - mSprite[num].Size.x * _scale));
                    break;
                default:
                    break;

            }

            mSprite[num].transform.position = mCalcVector3;
            mSprite[num].ScaleX *= _scale;
        }
    }


    /// <summary>
    /// 縦幅を変える
    /// </summary>
    /// <param name="_scale"></param>
    public void SetHeightScale(float _scale, int _no = -1)
    {
        // -1 scales every slot, an index below Length scales one sprite, and larger indexes are
        // ignored; the multiply compounds across calls.
        if (_no == -1)
        {
            for (int num = 0; num < mSprite.Length; num++)
            {
                mSprite[num].ScaleY *= _scale;
            }
        }
        else if (_no < mSprite.Length)
        {
            mSprite[_no].ScaleY *= _scale;
        }
    }

    /// <summary>
    /// アンカータイプを変える
    /// </summary>
    /// <param name="_type"></param>
    public void SetAnchorType(ANCHOR_TYPE _type)
    {
        // Only stored: the current sprites do not move until the next SetNumber or
        // DigitsCorrection.
        mAnchorType = _type;
    }
}
