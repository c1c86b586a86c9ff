// Stand-in for the app store's billing service: it lists the products with their titles and prices, and answers a purchase unpaid unless a test makes it pay.
using System;

public class StoreProduct
{
    public string id;
    public string title;
    public string price;

    public StoreProduct(string id, string title, string price)
    {
        this.id = id;
        this.title = title;
        this.price = price;
    }
}

public static class Store
{
    static readonly StoreProduct[] products =
    {
        new StoreProduct("gold_pack_1", "30 Gold", "$0.99"),
        new StoreProduct("gold_pack_2", "80 Gold", "$1.99"),
        new StoreProduct("gold_pack_3", "170 Gold", "$3.99"),
        new StoreProduct("gold_pack_4", "360 Gold", "$7.99"),
        new StoreProduct("gold_pack_5", "750 Gold", "$14.99"),
        new StoreProduct("gold_pack_6", "1600 Gold", "$29.99"),
        new StoreProduct("gold_pack_7", "3500 Gold", "$59.99"),
        new StoreProduct("gold_pack_8", "6000 Gold", "$99.99"),
    };

    static bool pays;

    public static void SetPaysForTest(bool paid) { pays = paid; }

    public static StoreProduct[] GetProducts() => products;

    public static void Purchase(string productId, Action<bool> done)
    {
        done(pays);
    }
}
