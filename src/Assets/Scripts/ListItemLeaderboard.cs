/*
 * Holds the text and image fields of one leaderboard row. AssignValues fills the id, name, score
 * and rank, and leaves picUrl and imgPic untouched.
 */
using UnityEngine;

using UnityEngine.UI;

public class ListItemLeaderboard : MonoBehaviour {

    public string fId;
    public string picUrl;

    public Text txtName;
    public Text txtScore;
    public Text txtRank;
    public Image imgPic;

    public void AssignValues(string fId, string txtName, string txtScore, string rank)
    {
        this.fId = fId;
        this.txtName.text = txtName;
        this.txtScore.text = txtScore;
        txtRank.text = rank;
    
    }
}
