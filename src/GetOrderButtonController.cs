using UnityEngine;

/// <summary>
/// Shows the order button once the request is on screen and hides it again; its click is wired to
/// GameManager.orderToNext.
/// </summary>
public class GetOrderButtonController : MonoBehaviour
{
    public GameObject orderButton;

    public void ShowButton()
    {
        orderButton.SetActive(true);
    }

    public void HideButton()
    {
        orderButton.SetActive(false);
    }
}
