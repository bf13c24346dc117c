namespace Win.RawInput
{
    // PLACEHOLDER: to be written.
    public static class Api
    {
        public const int RI_MOUSE_LEFT_BUTTON_DOWN = 0x0001;
        public const int RI_MOUSE_LEFT_BUTTON_UP = 0x0002;
        public const int MOUSE_MOVE_ABSOLUTE = 0x01;
    }
}
