/*
 * Builds a Purchaser with one product and a StoreNotifications banner parked at its closed
 * position, then clicks the buy button twice, first unpaid and then with Store.PayNextPurchase
 * set. Only the paid purchase may move the banner and fill in its name and icon.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// J33: a shop button buys through Purchaser; StoreNotifications slides its banner in when the
// billing store reports the purchase paid.
public class StoreTests : World
{
    [Fact]
    public void J33_paid_purchase_slides_in_the_banner_with_name_and_sprite_unpaid_shows_nothing()
    {
        var gemsSprite = new Sprite { name = "Gems100" };
        RectTransform banner = null;
        Host.Build(() =>
        {
            var canvas = Make("Canvas");
            var shop = Make("Shop", canvas.transform).AddComponent<Purchaser>();
            var product = new Purchaser.Product { ID = "gems_100", Name = "100 Gems", ProductSprite = gemsSprite };
            Set(shop, "Products", new[] { product });
            Make("BuyGems", canvas.transform).AddComponent<Button>().onClick.AddListener(() => shop.BuyProduct(0));

            var notice = Make("PurchaseNotice", canvas.transform).AddComponent<StoreNotifications>();
            Set(notice, "ProductName", Label("Name", notice.transform));
            Set(notice, "ProductImage", Picture("Icon", notice.transform));
            Set(notice, "OpenPos", new Vector2(0, -60));
            Set(notice, "ClosePos", new Vector2(0, 120));
            banner = notice.GetComponent<RectTransform>();
            // Starting at ClosePos lets the first checks tell a move apart from no move.
            banner.anchoredPosition = new Vector2(0, 120);
        });
        Host.Frame();
        var name = GameObject.Find("Name").GetComponent<Text>();

        Host.Click("BuyGems");
        Host.RunSeconds(1);
        // One second after the unpaid click the banner has not moved and the name is still empty.
        Assert.Equal(new Vector2(0, 120), banner.anchoredPosition);
        Assert.Equal("", name.text);

        Store.PayNextPurchase = true;
        Host.Click("BuyGems");
        // Half a second after the paid click it sits at OpenPos with the product's name and the
        // same Sprite instance; 3 s after the click it is back at ClosePos.
        Host.RunSeconds(0.5f);
        Assert.Equal(new Vector2(0, -60), banner.anchoredPosition);
        Assert.Equal("100 Gems", name.text);
        Assert.Same(gemsSprite, GameObject.Find("Icon").GetComponent<Image>().sprite);
        Host.RunSeconds(2.5f);
        Assert.Equal(new Vector2(0, 120), banner.anchoredPosition);
    }
}
