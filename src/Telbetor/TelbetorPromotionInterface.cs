using System;

namespace Telbetor
{
    /// <summary>
    /// One implementation per platform; TelbetorPromo picks it by Application.platform.
    /// </summary>
    internal interface TelbetorPromotionInterface
    {
        void Initialize();

        /// <summary>
        /// onResult receives a PromotionResultEnum code; onClosed runs when a shown promotion closes.
        /// </summary>
        void ShowTelbetorPromo(Action onClosed, Action<int> onResult);

        void ShowGDPR(Action<bool> onResult);

        bool IsInGDPRCountry();

        void RemoveSquare();
    }
}
