/*
 * Holds one purchasable entry: index, id, name, cash price, pay code and extra integers, with
 * amount set to 1 by the constructor. CreateOrderID builds an order id, and Description formats
 * the fields for logging.
 */
using UnityEngine;
using DateTime = System.DateTime;

public class PayItem
{
    public int index = 0;
    public double cash = 0;
    public int[] others;

    public string id = string.Empty;
    public string name = string.Empty;
    public int amount = 1;
    public string paycode = string.Empty;
    public string orderId = string.Empty;

    public PayItem(int _index, string _id, string _name, double _cash, string _paycode, params int[] _others)
    {
        index = _index;
        id = _id;
        cash = _cash;
        name = _name;
        amount = 1;
        paycode = _paycode;
        others = _others;
    }

    public void CreateOrderID()
    {
        // The order id is local time down to seconds, an underscore, and a random integer from 100
        // to 999999, since the int Range upper bound is exclusive.
        orderId = string.Empty + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Random.Range(100, 1000000);
    }

    public string Description()
    {
        return string.Format("<PayItem> index: {0}, name: {1}, cash: {2}, amount: {3}, paycode: {4}", index, name, cash, amount, paycode);
    }
}
