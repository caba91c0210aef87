/*
 * Carries a customer's id on its view object, set by Customer.
 */
using UnityEngine;

public class CustomerView : MonoBehaviour
{
    public int id;
}
