using UnityEngine;

// 상점의 상품 한 칸: 상품 종류, 이름, 가격
public class ProductItem : MonoBehaviour
{
    public SHOP_PRODUCT _ShopProduct;
    public UILabel _ProductTitle;
    public UILabel _Price;

    public PRODUCT_INFO _ProductInfo { get; private set; }

    public void Init(PRODUCT_INFO info)
    {
        _ProductInfo = info;
    }
}
