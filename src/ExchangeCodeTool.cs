/// <summary>
/// 兑换码校验。兑换码是 14 位 0-9、a-z（36 进制数字）：
/// 前 2 位是类型，中间 9 位是序号，后 3 位是前 11 位按密钥算出的校验值。
/// 每种类型的兑换码每个玩家只能兑换一次。
/// </summary>
public static class ExchangeCodeTool
{
    /// <summary>
    /// 兑换码长度
    /// </summary>
    private const int CodeLength = 14;
    /// <summary>
    /// 类型位数
    /// </summary>
    private const int TypeLength = 2;
    /// <summary>
    /// 校验位数；36^3 = 46656
    /// </summary>
    private const int CheckLength = 3;
    private const int CheckModulus = 46656;
    private const int HashMultiplier = 41;
    private const int HashSeed = 17389;
    /// <summary>
    /// 校验密钥，每一位数据一个
    /// </summary>
    private static readonly int[] CheckKey = { 9173, 24611, 3307, 40127, 15889, 31237, 7411, 28439, 12653, 36749, 21683 };

    private const string Alphabet = "0123456789abcdefghijklmnopqrstuvwxyz";

    /// <summary>
    /// 兑换码是否有效：长度、字符、类型和校验值都对
    /// </summary>
    public static bool CheckExchangeCode(string code)
    {
        if (code == null || code.Length != CodeLength)
        {
            return false;
        }
        for (int i = 0; i < code.Length; i++)
        {
            if (GetCharValue(code[i]) < 0)
            {
                return false;
            }
        }
        // Type 0 is never issued.
        if (GetCodeType(code) <= 0)
        {
            return false;
        }
        int dataLength = CodeLength - CheckLength;
        int check = 0;
        for (int i = dataLength; i < CodeLength; i++)
        {
            check = check * Alphabet.Length + GetCharValue(code[i]);
        }
        return check == GetCheckValue(code, dataLength);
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
            type = type * Alphabet.Length + value;
        }
        return type;
    }

    /// <summary>
    /// Keyed hash of the first dataLength characters, folded into 0..46655.
    /// </summary>
    private static int GetCheckValue(string code, int dataLength)
    {
        int hash = HashSeed;
        for (int i = 0; i < dataLength; i++)
        {
            hash = (hash * HashMultiplier + (GetCharValue(code[i]) + 1) * CheckKey[i]) % CheckModulus;
        }
        return hash;
    }

    private static int GetCharValue(char c)
    {
        return Alphabet.IndexOf(c);
    }
}
