/// <summary>
/// Nine numbered product kinds after NONE; ProductItem keeps one in _ShopProduct.
/// </summary>
public enum SHOP_PRODUCT
{
    NONE,
    PRODUCT_1,
    PRODUCT_2,
    PRODUCT_3,
    PRODUCT_4,
    PRODUCT_5,
    PRODUCT_6,
    PRODUCT_7,
    PRODUCT_8,
    PRODUCT_9,
}

public struct PRODUCT_INFO
{
}
