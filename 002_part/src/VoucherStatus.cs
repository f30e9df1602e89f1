/*
 * Names the voucher status strings. They are static but not readonly, so code can reassign them.
 */
using System;

[Serializable]
public class VoucherStatus
{
    [NonSerialized]
    public static string unlocked = "unlocked";

    [NonSerialized]
    public static string duplicate = "duplicate";

    [NonSerialized]
    public static string expired = "expired";

    [NonSerialized]
    public static string invalid = "invalid";
}
