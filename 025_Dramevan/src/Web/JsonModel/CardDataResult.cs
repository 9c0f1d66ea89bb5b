/*
 * Holds card data and an error message side by side.
 */
using Dramevan.CPRCardData;

namespace Dramevan.Web.JsonModel
{
    public class CardDataResult
    {
        public CardData cardData;
        public string errorMessage;
    }
}
