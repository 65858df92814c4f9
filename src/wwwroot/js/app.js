// The app's own scripts that its pages call (see README).
