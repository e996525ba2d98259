/*
 * Writes the passenger count as total/max into a label, for example 7/20.
 */
using UnityEngine;

public class PeopleInTrain : MonoBehaviour
{
    public UILabel label;

    public void CheckPeopleAfter()
    {
        label.text = GameController.Instance.passangersCountTotal + "/" + GameController.Instance.passangersMaxCount;
    }
}
