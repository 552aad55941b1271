-- Schema of the Academics site (MariaDB). Loaded by the setup script into the database "academics".
CREATE TABLE IF NOT EXISTS departments (
  DepartmentId INT AUTO_INCREMENT PRIMARY KEY,
  DepartmentName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS employees (
  EmployeeId INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeCode VARCHAR(20) NOT NULL UNIQUE,
  EmployeeName VARCHAR(100) NOT NULL,
  Password VARCHAR(100) NOT NULL,
  LevelId INT NOT NULL DEFAULT 2,
  DepartmentId INT NOT NULL,
  StaffType CHAR(1) NOT NULL DEFAULT 'T',
  Designation VARCHAR(100) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS levels (
  LevelId INT PRIMARY KEY,
  LevelName VARCHAR(50) NOT NULL
);
INSERT IGNORE INTO levels VALUES (1, 'Administrator'), (2, 'Faculty'), (3, 'HOD'), (4, 'Principal');

CREATE TABLE IF NOT EXISTS students (
  StudentId INT AUTO_INCREMENT PRIMARY KEY,
  RollNo VARCHAR(20) NOT NULL UNIQUE,
  StudentName VARCHAR(100) NOT NULL,
  Password VARCHAR(100) NOT NULL,
  CourseId INT NULL,
  BranchId INT NULL,
  SemesterId INT NULL,
  SectionId INT NULL,
  Batch INT NULL,
  LabBatch INT NOT NULL DEFAULT 1,
  Hosteller BOOLEAN NOT NULL DEFAULT 0,
  JoinDate DATE NULL,
  CasteId INT NULL,
  Scholarship BOOLEAN NOT NULL DEFAULT 0,
  DeviceId VARCHAR(20) NULL,
  FatherName VARCHAR(100) NOT NULL DEFAULT '',
  Gender CHAR(1) NOT NULL DEFAULT 'M',
  SeatType VARCHAR(30) NOT NULL DEFAULT '',
  Address VARCHAR(300) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS castes (
  CasteId INT AUTO_INCREMENT PRIMARY KEY,
  CasteName VARCHAR(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS circulars (
  SerialNo INT AUTO_INCREMENT PRIMARY KEY,
  CDate DATE NOT NULL,
  Circular_Subject VARCHAR(200) NOT NULL,
  Circular_Description TEXT,
  CFrom VARCHAR(100) NOT NULL,
  FileExtension VARCHAR(10) NOT NULL DEFAULT '',
  DepartmentId INT NOT NULL DEFAULT 0,
  StaffCode VARCHAR(20) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS courses (
  CourseId INT AUTO_INCREMENT PRIMARY KEY,
  CourseName VARCHAR(100) NOT NULL,
  NoOfYears INT NOT NULL DEFAULT 4
);

-- The years of a course (I Year, II Year ...); a semester belongs to one.
CREATE TABLE IF NOT EXISTS courseyears (
  YearId INT AUTO_INCREMENT PRIMARY KEY,
  CourseId INT NOT NULL,
  YearName VARCHAR(30) NOT NULL
);

CREATE TABLE IF NOT EXISTS branches (
  BranchId INT AUTO_INCREMENT PRIMARY KEY,
  CourseId INT NOT NULL,
  BranchName VARCHAR(100) NOT NULL,
  DepartmentId INT NOT NULL DEFAULT 0
);

-- A semester of a course; Batch is the batch (year of joining) of the students now in it.
CREATE TABLE IF NOT EXISTS semesters (
  SemesterId INT AUTO_INCREMENT PRIMARY KEY,
  CourseId INT NOT NULL,
  SemesterName VARCHAR(50) NOT NULL,
  Batch INT NULL,
  YearId INT NULL
);

-- How many sections (numbered 1, 2, ...) a branch of a batch has.
CREATE TABLE IF NOT EXISTS sections (
  CourseId INT NOT NULL,
  BranchId INT NOT NULL,
  Batch INT NOT NULL,
  NoOfSections INT NOT NULL DEFAULT 1,
  PRIMARY KEY (CourseId, BranchId, Batch)
);

CREATE TABLE IF NOT EXISTS projects (
  ProjectId INT AUTO_INCREMENT PRIMARY KEY,
  ProjectName VARCHAR(200) NOT NULL,
  GuideId INT NOT NULL
);

CREATE TABLE IF NOT EXISTS projectreviews (
  ReviewId INT AUTO_INCREMENT PRIMARY KEY,
  ProjectId INT NOT NULL,
  EmployeeId INT NOT NULL,
  DOR DATE NOT NULL,
  PercentageCompletion INT NOT NULL,
  Remarks TEXT
);

CREATE TABLE IF NOT EXISTS subjects (
  SubjectId INT AUTO_INCREMENT PRIMARY KEY,
  SubjectCode VARCHAR(20) NOT NULL,
  SubjectName VARCHAR(100) NOT NULL,
  ShortForm VARCHAR(20) NOT NULL DEFAULT '',
  ElectiveId INT NULL,
  SubjectType CHAR(1) NOT NULL DEFAULT 'T',
  NoOfUnits INT NOT NULL DEFAULT 5,
  CourseId INT NOT NULL,
  BranchId INT NOT NULL,
  SemesterId INT NOT NULL
);

-- The class timetable: who teaches which subject in which period of a day (DayId 1 = Monday .. 6 = Saturday);
-- BatchId: the lab batch of the students it is for (NULL: all); ElectiveId: the elective area of an elective subject.
CREATE TABLE IF NOT EXISTS timetable (
  TimeTableId INT AUTO_INCREMENT PRIMARY KEY,
  CourseId INT NOT NULL,
  BranchId INT NOT NULL,
  SemesterId INT NOT NULL,
  SectionId INT NOT NULL DEFAULT 1,
  DayId INT NOT NULL,
  Period INT NOT NULL,
  SubjectId INT NOT NULL,
  EmployeeId INT NULL,
  BatchId INT NULL,
  ElectiveId INT NULL
);

-- A class's timetable as a whole: with effect from (WEF) and its room.
CREATE TABLE IF NOT EXISTS timetableselection (
  SelectionId INT AUTO_INCREMENT PRIMARY KEY,
  CourseId INT NOT NULL,
  BranchId INT NOT NULL,
  SemesterId INT NOT NULL,
  SectionId INT NOT NULL,
  WEF DATE NOT NULL,
  RoomNo VARCHAR(20) NOT NULL DEFAULT '',
  UNIQUE KEY (CourseId, BranchId, SemesterId, SectionId)
);

-- The periods of a course's day and their times (e.g. '9:00 AM').
CREATE TABLE IF NOT EXISTS periodtimes (
  CourseId INT NOT NULL,
  Period INT NOT NULL,
  StartTime VARCHAR(10) NOT NULL,
  EndTime VARCHAR(10) NOT NULL,
  PRIMARY KEY (CourseId, Period)
);

CREATE TABLE IF NOT EXISTS leavetypes (
  LeaveId INT PRIMARY KEY,
  LeaveType VARCHAR(50) NOT NULL,
  CheckEligibility VARCHAR(200) NOT NULL DEFAULT ''
);

-- Days of each leave type an employee may take in a year.
CREATE TABLE IF NOT EXISTS leaveeligibility (
  EmployeeId INT NOT NULL,
  LeaveId INT NOT NULL,
  Eligible DOUBLE NOT NULL,
  PRIMARY KEY (EmployeeId, LeaveId)
);

-- Status and HODStatus: P pending, A approved, D declined; Status C cancelled. HalfDayType F full days, M forenoon, A afternoon.
CREATE TABLE IF NOT EXISTS staffleaves (
  SlNo INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeId INT NOT NULL,
  LeaveId INT NOT NULL,
  FromDate DATE NOT NULL,
  ToDate DATE NOT NULL,
  NoOfDays DOUBLE NOT NULL,
  HalfDayType CHAR(1) NOT NULL DEFAULT 'F',
  Status CHAR(1) NOT NULL DEFAULT 'P',
  HODStatus CHAR(1) NOT NULL DEFAULT 'P',
  HODRemarks VARCHAR(200) NOT NULL DEFAULT '',
  PrincipalRemarks VARCHAR(200) NOT NULL DEFAULT '',
  Reason VARCHAR(500) NOT NULL DEFAULT '',
  FileName VARCHAR(200) NOT NULL DEFAULT '',
  CancelledBy CHAR(1) NULL
);

-- Substitute requests of a leave: a class period (SelectionID, a timetable row) of EID proposed to PEID, who accepts (AStatus) holding subject PSID.
CREATE TABLE IF NOT EXISTS substitutes (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  LeaveSlNo INT NOT NULL,
  SelectionID INT NOT NULL,
  Period INT NOT NULL,
  EID INT NOT NULL,
  PEID INT NOT NULL,
  HODApproval BOOLEAN NOT NULL DEFAULT 0,
  PrincipalApproval BOOLEAN NOT NULL DEFAULT 0,
  RDate DATE NOT NULL,
  PSID INT NULL,
  AStatus BOOLEAN NOT NULL DEFAULT 0
);

-- Feedback terms open to the students of a branch and semester between the dates (the page's own SQL names this table).
CREATE TABLE IF NOT EXISTS tblfeedbacksettings (
  BranchId INT NOT NULL,
  SemesterId INT NOT NULL,
  SectionId INT NOT NULL DEFAULT 0,
  Term INT NOT NULL,
  FromDate DATETIME NOT NULL,
  ToDate DATETIME NOT NULL,
  PRIMARY KEY (BranchId, SemesterId, Term)
);

CREATE TABLE IF NOT EXISTS feedbackgrades (
  GradeId INT PRIMARY KEY,
  GradeDesc VARCHAR(50) NOT NULL,
  GradePoints INT NOT NULL
);
INSERT IGNORE INTO feedbackgrades VALUES (1, 'Poor', 1), (2, 'Average', 2), (3, 'Good', 3), (4, 'Very Good', 4), (5, 'Excellent', 5);

CREATE TABLE IF NOT EXISTS feedbackquestions (
  QuestionId INT PRIMARY KEY,
  Question VARCHAR(300) NOT NULL,
  IsActive BOOLEAN NOT NULL DEFAULT 1
);
INSERT IGNORE INTO feedbackquestions VALUES (1, 'Comes prepared for the class', 1), (2, 'Explains the subject clearly', 1), (3, 'Is available to clear doubts', 1);

CREATE TABLE IF NOT EXISTS feedbackactivities (
  SerialNo INT PRIMARY KEY,
  GeneralDescription VARCHAR(300) NOT NULL
);
INSERT IGNORE INTO feedbackactivities VALUES (1, 'Library facilities'), (2, 'Laboratory facilities');

CREATE TABLE IF NOT EXISTS studentfeedback (
  SerialNo INT AUTO_INCREMENT PRIMARY KEY,
  FeedbackDate DATETIME NOT NULL,
  StudentId INT NOT NULL,
  EmployeeId INT NOT NULL,
  SubjectId INT NOT NULL,
  TermId INT NOT NULL
);

CREATE TABLE IF NOT EXISTS studentfeedbackdetails (
  SerialNo INT NOT NULL,
  QuestionId INT NOT NULL,
  GradeId INT NOT NULL,
  GradePoints INT NOT NULL
);

CREATE TABLE IF NOT EXISTS studentfeedbackactivities (
  StudentId INT NOT NULL,
  ExamId INT NOT NULL,
  ActivityId INT NOT NULL,
  GradePoints INT NOT NULL
);

ALTER TABLE projects ADD COLUMN IF NOT EXISTS FileExtension VARCHAR(10) NOT NULL DEFAULT '';

CREATE TABLE IF NOT EXISTS projectmembers (
  ProjectId INT NOT NULL,
  StudentId INT NOT NULL,
  PRIMARY KEY (ProjectId, StudentId)
);

CREATE TABLE IF NOT EXISTS facultyachievements (
  SerialNo INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeId INT NOT NULL,
  AchievementDescription VARCHAR(500) NOT NULL,
  AchieveDate DATE NOT NULL
);

CREATE TABLE IF NOT EXISTS studentachievements (
  SerialNo INT AUTO_INCREMENT PRIMARY KEY,
  StudentId INT NOT NULL,
  DOA DATE NOT NULL,
  Remarks VARCHAR(500) NOT NULL
);

-- Exams, a student's marks per exam and subject (250: absent) and paper presentations, for the
-- present performance report; entered in the database.
CREATE TABLE IF NOT EXISTS exams (
  ExamId INT AUTO_INCREMENT PRIMARY KEY,
  ExamName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS exammarks (
  StudentId INT NOT NULL,
  ExamId INT NOT NULL,
  SubjectId INT NOT NULL,
  Marks INT NOT NULL,
  PRIMARY KEY (StudentId, ExamId, SubjectId)
);

CREATE TABLE IF NOT EXISTS paperpresentations (
  SerialNo INT AUTO_INCREMENT PRIMARY KEY,
  StudentId INT NOT NULL,
  PresentationDate DATE NOT NULL,
  Remarks VARCHAR(500) NOT NULL
);

-- Complaints against a student (IsStudent) or an employee (PersonId), and the action taken.
CREATE TABLE IF NOT EXISTS disciplinaryactions (
  ComplaintId INT AUTO_INCREMENT PRIMARY KEY,
  IsStudent BOOLEAN NOT NULL,
  PersonId INT NOT NULL,
  ComplaintDate DATE NOT NULL,
  Complainant VARCHAR(100) NOT NULL,
  Complaint VARCHAR(1000) NOT NULL,
  ActionTaken VARCHAR(1000) NOT NULL DEFAULT ''
);

-- What a user may do on a screen (read, add, edit, delete, all).
CREATE TABLE IF NOT EXISTS userpermissions (
  UserId INT NOT NULL,
  ScreenId INT NOT NULL,
  AllowRead BOOLEAN NOT NULL DEFAULT 1,
  AllowNew BOOLEAN NOT NULL DEFAULT 0,
  AllowEdit BOOLEAN NOT NULL DEFAULT 0,
  AllowDelete BOOLEAN NOT NULL DEFAULT 0,
  AllowAll BOOLEAN NOT NULL DEFAULT 0,
  PRIMARY KEY (UserId, ScreenId)
);

CREATE TABLE IF NOT EXISTS industrialtours (
  SerialNo INT AUTO_INCREMENT PRIMARY KEY,
  DepartmentId INT NOT NULL,
  IndustryName VARCHAR(200) NOT NULL,
  PlaceName VARCHAR(100) NOT NULL,
  SemesterId INT NOT NULL,
  BranchId INT NOT NULL,
  StartDate DATE NOT NULL,
  NoOfDays INT NOT NULL,
  Organizer INT NOT NULL
);

-- Attendance registers. TableName names the register of a class (course, branch, semester, section);
-- attendanceheld has what was held in each period of a day (a subject's short form or code, -Lab-, -SPZ-),
-- attendance each student's mark in it (P present, A absent, N not his class), with the subject it counts for.
CREATE TABLE IF NOT EXISTS attendanceheld (
  TableName VARCHAR(50) NOT NULL,
  DOAttendance DATE NOT NULL,
  Period INT NOT NULL,
  Held VARCHAR(20) NOT NULL,
  SubjectId INT NULL,
  PRIMARY KEY (TableName, DOAttendance, Period)
);

CREATE TABLE IF NOT EXISTS attendance (
  RollNo VARCHAR(20) NOT NULL,
  DOAttendance DATE NOT NULL,
  Period INT NOT NULL,
  SubjectId INT NULL,
  Status CHAR(1) NOT NULL,
  PRIMARY KEY (RollNo, DOAttendance, Period)
);

-- Lab sessions held for a lab batch of a class, and elective subjects held in a period.
CREATE TABLE IF NOT EXISTS labsheld (
  TableName VARCHAR(50) NOT NULL,
  DOL DATE NOT NULL,
  SubjectId INT NOT NULL,
  SectionId INT NOT NULL,
  BatchId INT NOT NULL,
  NoOfPeriods INT NOT NULL,
  FromPeriod INT NOT NULL,
  ToPeriod INT NULL
);

CREATE TABLE IF NOT EXISTS tblElectiveHeld (
  SubjectId INT NOT NULL,
  HeldDate DATE NOT NULL,
  PeriodNo INT NOT NULL,
  SectionId INT NOT NULL
);

CREATE TABLE IF NOT EXISTS electiveareas (
  ElectiveId INT AUTO_INCREMENT PRIMARY KEY,
  ElectiveArea VARCHAR(100) NOT NULL
);

-- When students checked in on the attendance devices (UserId is the student's DeviceId); recorded outside these pages.
CREATE TABLE IF NOT EXISTS studentcheckins (
  UserId VARCHAR(20) NOT NULL,
  CheckTime DATETIME NOT NULL
);

-- A teacher's plan of the units of a subject for a section, and what was covered on which day in which
-- periods (Periods: their numbers, e.g. "1,2"); Remarks are entered on the teaching plan remarks page.
-- The page's own SQL names tblUnitsCovered.
CREATE TABLE IF NOT EXISTS teachingplan (
  SerialNo INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeId INT NOT NULL,
  SubjectId INT NOT NULL,
  SectionId INT NOT NULL DEFAULT 1,
  UnitId VARCHAR(10) NOT NULL,
  PlanDate DATE NOT NULL,
  Remarks VARCHAR(200) NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS tblUnitsCovered (
  SerialNo INT AUTO_INCREMENT PRIMARY KEY,
  EmployeeId INT NOT NULL,
  SubjectId INT NOT NULL,
  SectionId INT NOT NULL DEFAULT 1,
  DateOfTeach DATE NOT NULL,
  Unit VARCHAR(10) NOT NULL,
  NoOfPeriods INT NOT NULL DEFAULT 1,
  Periods VARCHAR(50) NOT NULL DEFAULT '',
  Topics VARCHAR(500) NOT NULL DEFAULT '',
  Remarks VARCHAR(100) NULL
);

-- The elective areas a batch (year of joining) of a branch takes in a semester (the page's own SQL names this table).
CREATE TABLE IF NOT EXISTS tblMBABatchElectives (
  CourseId INT NOT NULL,
  Batch INT NOT NULL,
  SemesterId INT NOT NULL,
  ElectiveId INT NOT NULL,
  BranchId INT NOT NULL
);

-- The fees of a year of a course.
CREATE TABLE IF NOT EXISTS fees (
  CourseId INT NOT NULL,
  YearId INT NOT NULL,
  FeeName VARCHAR(100) NOT NULL,
  Amount DECIMAL(10,2) NOT NULL
);

-- Enquiry certificates (EQ) and estimation letters (EL) issued to students.
CREATE TABLE IF NOT EXISTS issuedcertificates (
  StudentId INT NOT NULL,
  CertificateType CHAR(2) NOT NULL,
  IssuedOn DATETIME NOT NULL,
  IssuedBy INT NOT NULL
);

-- Files and videos uploaded for a course, branch and semester.
CREATE TABLE IF NOT EXISTS resources (
  ResourceId INT AUTO_INCREMENT PRIMARY KEY,
  Title VARCHAR(200) NOT NULL,
  ResourceType INT NOT NULL,
  UploadedBy INT NOT NULL,
  CourseId INT NOT NULL,
  BranchId INT NOT NULL,
  SemesterId INT NOT NULL,
  FileExtension VARCHAR(10) NOT NULL,
  UploadedOn DATETIME NOT NULL
);

-- Files and videos a faculty member uploads for a faculty course (uploadresources.aspx?facultycourseid=N);
-- cap_facultylogin gives the faculty id by login name (the employee code).
CREATE TABLE IF NOT EXISTS cap_facultyresources (
  FacultyResourceId INT AUTO_INCREMENT PRIMARY KEY,
  ResourceName VARCHAR(200) NOT NULL,
  FacultyId INT NOT NULL,
  FacultyCourseId INT NOT NULL,
  ResourceType INT NOT NULL,
  URL VARCHAR(300) NOT NULL,
  ModifiedBy INT NULL,
  ModifiedDt DATETIME NOT NULL
);

CREATE OR REPLACE VIEW cap_facultylogin AS SELECT EmployeeId AS facultyid, EmployeeCode AS emailid FROM employees;
