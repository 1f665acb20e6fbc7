/*
 * Unity component exposing a public TestPurchase method whose body is empty.
 */
using UnityEngine;

public class GooglePlayStoreTestCaller : MonoBehaviour
{
    public void TestPurchase()
    {
        
    }
}
