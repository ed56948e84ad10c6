/// <summary>
/// Numbers shop categories from 1, along with shop listing states; BIKE_LEVEL is 3 here but 1 in
/// eItemType.
/// </summary>
public enum eShopType
{
    CLOTHES = 1,
    BIKE_COLOR,
    BIKE_LEVEL,
    SKIN_COLOR,
    HAIR_COLOR,
    SKILL_PACK_ATTACK,
    BIKE_SKILL,
    FACE_MAT_F,
    FACE_MODEL,
    FACE_MAT_M,
    SKILL_PACK_RECORVER,
    SKILL_PACK_SUPPORT,
    SKILL_PACK_TRAP,
    NUM
};

public enum eShopState
{
    NONE,
    NEW,
    HOT,
    DISSCOUNT_8,
    DISSCOUNT_7
}
