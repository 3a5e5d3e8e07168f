/*
 * Displays one ranking row from a RANK_INFO; DelRank removes that name's record and refreshes
 * UIRanking.
 */
using UnityEngine;
using System.Text;

public class RankItem : MonoBehaviour {

    public UILabel _rank;
    public UILabel _name;
    public UILabel _score;

    public GameObject _DelBtn = null;

    public RANK_INFO _rankInfo { get; private set; }
    private StringBuilder _sb = new StringBuilder();

    public void Init(RANK_INFO info)
    {
        _rankInfo = info;

        _sb.Length = 0;
        // Rank uses group separators with at least one digit, so 1234 shows as 1,234 and 5 as 5.
        _sb.AppendFormat("{0:#,##0}", _rankInfo._rank);
        _rank.text = _sb.ToString();

        _sb.Length = 0;
        _sb.AppendFormat("{0}", _rankInfo._name);
        _name.text = _sb.ToString();
		
        _sb.Length = 0;
        // Shows the N2 form of the score, e.g. 1234.5 as 1,234.50 in a culture using comma
        // grouping.
        _sb.AppendFormat("{0:#,###}", _rankInfo._score.ToString("N2"));
        _score.text = _sb.ToString();
    }   

    public void DelRank()
    {
        MonoSingleton<GameInfoManager>.instance.DelRankData(_rankInfo._name);
        MonoSingleton<UIRanking>.instance.RefreshInfo();
    }
}
