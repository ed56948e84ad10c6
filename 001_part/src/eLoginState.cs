/// <summary>
/// Login states numbered from 1: eNoAcc 1, eAuthOK 2, eNoChar 3.
/// </summary>
public enum eLoginState
{ 
    eNoAcc = 1,
    eAuthOK,
    eNoChar
};
