/// <summary>
/// 兑换码校验。兑换码是 14 位 0-9、a-z，前 2 位是类型。
/// 校验值由发码方的密钥算出，密钥不在本工程里，所以这里不认任何兑换码。
/// 每种类型的兑换码每个玩家只能兑换一次。
/// </summary>
public static class ExchangeCodeTool
{
    /// <summary>
    /// 类型位数
    /// </summary>
    private const int TypeLength = 2;

    /// <summary>
    /// A character's digit value is its position in this string, so only lowercase letters map and
    /// an uppercase letter gives -1.
    /// </summary>
    private const string Alphabet = "0123456789abcdefghijklmnopqrstuvwxyz";

    /// <summary>
    /// 兑换码是否有效：没有发码方的密钥，一律无效
    /// </summary>
    public static bool CheckExchangeCode(string code)
    {
        return false;
    }

    /// <summary>
    /// 玩家是否已经兑换过同一类型的兑换码
    /// </summary>
    public static bool CheckPlayerHasGetOneTypeCode(string code)
    {
        int type = GetCodeType(code);
        string[] codes = SingletonBase<PlayerData>.Instance.GetExchangeCode();
        if (codes == null)
        {
            return false;
        }
        for (int i = 0; i < codes.Length; i++)
        {
            // Empty stored entries are skipped. A stored code with an invalid prefix types as -1,
            // which matches only a new code that also types as -1.
            if (!string.IsNullOrEmpty(codes[i]) && GetCodeType(codes[i].ToLower()) == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 兑换码的类型（前 2 位的 36 进制值）；不是合法字符时为 -1
    /// </summary>
    private static int GetCodeType(string code)
    {
        if (code == null || code.Length < TypeLength)
        {
            return -1;
        }
        int type = 0;
        for (int i = 0; i < TypeLength; i++)
        {
            int value = GetCharValue(code[i]);
            if (value < 0)
            {
                return -1;
            }
            // Example: a code starting "1a" gives 1 * 36 + 10 = 46, and "00" gives 0.
            type = type * Alphabet.Length + value;
        }
        return type;
    }

    private static int GetCharValue(char c)
    {
        return Alphabet.IndexOf(c);
    }
}
