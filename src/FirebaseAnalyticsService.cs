using Firebase.Analytics;
