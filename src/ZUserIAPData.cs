/*
 * Keeps purchase records per product: an id, an activation time, a purchase count and a triggered
 * flag. Records sit in a list that is searched by id. Each state change calls
 * ZUserData.NotifyDataChange. ToJson and FromJson map the list to a "product" array using the keys
 * id, time, count and triggered.
 */
using System.Collections.Generic;

using UnityEngine;


public class ZUserIAPData : IJsonUserData
{
    /// <summary>
    /// A class, so list entries are references and changing one changes the stored record.
    /// </summary>
    public class ProductData
    {
        public int id;
        public int activeTime;
        public int purchaseCount;
        public bool triggered;
    }

    private ZUserData _userData;

    private List<ProductData> _products;

    public ZUserIAPData(ZUserData user)
    {
        _userData = user;
        _products = new List<ProductData>();
    }

    public JSONObject ToJson()
    {
        var json = JSONObject.obj;
        var products = JSONObject.arr;
        foreach(var p in _products)
        {
            var pJson = JSONObject.obj;
            pJson.AddField("id", p.id);
            pJson.AddField("time", p.activeTime);
            pJson.AddField("count", p.purchaseCount);
            pJson.AddField("triggered", p.triggered);
            products.Add(pJson);
        }

        json.AddField("product", products);
        return json;
    }

    /// <summary>
    /// The list is cleared first, so input that is not an object or has no "product" array ends
    /// with no products.
    /// </summary>
    public void FromJson(JSONObject json)
    {
        _products.Clear();
        if (!json.IsObject) return;
        var products = json.GetField("product");
        if (products == null || !products.IsArray) return;

        for(int i = 0, sz = products.Count; i < sz; i++)
        {
            var productData = products[i];            
            _products.Add(new ProductData()
                {
                    id = (int)productData.GetField("id").i,
                    activeTime = (int)productData.GetField("time").i,
                    purchaseCount = (int)productData.GetField("count").i,                    
                    triggered = productData.GetField("triggered").b,
                });
        }
    }

    /// <summary>
    /// Adds a record only for a new id. An existing record keeps its time and count, and no change
    /// is notified.
    /// </summary>
    public void InitProduct(int id, int time)
    {
        for (var i = 0; i < _products.Count; i++)
        {
            if (_products[i].id == id) return;
        }

        _products.Add(new ProductData()
            {
                id = id,
                activeTime = time,
                purchaseCount = 0,
            });
        _userData.NotifyDataChange();
    }

    /// <summary>
    /// An unknown id reads as 0, here and in GetProductActiveTime.
    /// </summary>
    public int GetProductBuyCount(int id)
    {
        for (var i = 0; i < _products.Count; i++)
        {
            if (_products[i].id == id)
            {
                return _products[i].purchaseCount;
            }
        }
        return 0;
    }

    public int GetProductActiveTime(int id)
    {
        for (var i = 0; i < _products.Count; i++)
        {
            if (_products[i].id == id)
            {
                return _products[i].activeTime;
            }
        }
        return 0;
    }

    /// <summary>
    /// An unknown id is added with count 1 and time 0; for example, a first purchase of id 7 gives
    /// {7, 0, 1, false}.
    /// </summary>
    public void BuyProduct(int id)
    {
        for (var i = 0; i < _products.Count; i++)
        {
            if (_products[i].id == id)
            {
                _products[i].purchaseCount += 1;
                _userData.NotifyDataChange();
                return;
            }
        }
        _products.Add(new ProductData()
            {
                id = id,                
                purchaseCount = 1,
            });
        _userData.NotifyDataChange();
    }

    public bool IsProductTriggered(int id)
    {
        for (var i = 0; i < _products.Count; i++)
        {
            if (_products[i].id == id)
            {
                return _products[i].triggered;
            }
        }
        return false;

    }

    /// <summary>
    /// Only a false flag is set to true and notified. An unknown or already-triggered id changes
    /// nothing.
    /// </summary>
    public void TriggerProduct(int id)
    {
        for (var i = 0; i < _products.Count; i++)
        {
            if (_products[i].id == id && !_products[i].triggered)
            {
                var tmp = _products[i];
                tmp.triggered = true;
                _products[i] = tmp;
                _userData.NotifyDataChange();
            }
        }
    }

    /// <summary>
    /// True as soon as any product has one or more purchases.
    /// </summary>
    public bool IsPaidUser()
    {
       for (var i = 0; i < _products.Count; i++)
        {
            if (_products[i].purchaseCount > 0)
            {
                return true;
            }
        }
        return false;
    }
}
