[TestSeries]
Name = FSF_TESTS_SW_FACTORY
