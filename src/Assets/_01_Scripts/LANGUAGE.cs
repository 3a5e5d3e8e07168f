// 순서 고정: LocalDatabase 의 언어 코드와 GameTextData._LTexts 의 열 번호가 이 값이다.
public enum LANGUAGE
{
    DEFULT = 0,
    KOR = 1,
    ENG = 2,
    CHI = 3,
    ZHO = 4,
    ITA = 5,
    SPA = 6,
    POR = 7,
    RUS = 8,
    IND = 9,
    JPN = 10,
    FRM = 11,
    GMH = 12,
}
