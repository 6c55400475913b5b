// Stand-in for EasyMobile's store review: RequestRating prints the rating dialog; the user's button, given
// with Answer (0 OK, 1 remind later, 2 don't like), goes to the request's callback.
using System;

namespace EasyMobile
{
    public static class StoreReview
    {
        private static Action<int> _pending;

        public static void RequestRating(Action<int> callback = null)
        {
            _pending = callback;
            Console.WriteLine("[Rating] dialog: Rate this game? answer 0 OK / 1 remind later / 2 don't like");
        }

        public static void Answer(int button)
        {
            Action<int> callback = _pending;
            _pending = null;
            callback?.Invoke(button);
        }
    }
}
